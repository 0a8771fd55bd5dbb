/*
 * Sets the combo fire and spark particles from a combo level. Level 0 hides both systems, level 1
 * shows them at small start sizes, and level 2 shows them at double those sizes. Any other level
 * leaves them untouched. Start and Update are empty, so callers drive the effect entirely through
 * SetComboEffectLevel.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour {

	public ParticleSystem fireParticleSystem;
	public ParticleSystem sparkParticleSystem;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SetComboEffectLevel(int i_nLevel)
	{
		// In low-quality mode the call returns at once, so the particles keep whatever state they
		// already had.
		if(UserInfoManager.GetInstance.settingInfo.bLowQuality)
			return;


		if (i_nLevel == 0)
		{
			fireParticleSystem.gameObject.SetActive(false);
			sparkParticleSystem.gameObject.SetActive(false);
		}	
		else if (i_nLevel == 1)
		{
			if (fireParticleSystem != null && fireParticleSystem.gameObject.activeSelf == false)
				fireParticleSystem.gameObject.SetActive(true);

			if (sparkParticleSystem != null && sparkParticleSystem.gameObject.activeSelf == false)
				sparkParticleSystem.gameObject.SetActive(true);

			// Level 1 uses start sizes 50 and 5; level 2 doubles them to 100 and 10.
			fireParticleSystem.startSize = 50;
			sparkParticleSystem.startSize = 5;
		}
		else if (i_nLevel == 2)
		{
			if (fireParticleSystem != null && fireParticleSystem.gameObject.activeSelf == false)
				fireParticleSystem.gameObject.SetActive(true);

			if (sparkParticleSystem != null && sparkParticleSystem.gameObject.activeSelf == false)
				sparkParticleSystem.gameObject.SetActive(true);

			fireParticleSystem.startSize = 100;
			sparkParticleSystem.startSize = 10;
		}
	}
}
