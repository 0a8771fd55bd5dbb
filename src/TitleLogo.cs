/*
 * Animates the title logo. Start rescales three logo parts by the screen width relative to an
 * 800-pixel reference. The public TitleStart plays the logo sound when effects are enabled, then
 * runs staggered iTween moves and scales whose targets use the same width ratio.
 */
using UnityEngine;

public class TitleLogo : MonoBehaviour {
	
	public AudioSource logoSound;
	public GameObject logoTitle01;
	public GameObject logoTitle02;
	public GameObject logoSlash;
	
	float m_fScaleRatio;
	
	
	// Use this for initialization
	void Start () {
		// At 1280 pixels wide the ratio is 1.6, so a local position of (100, 50, 5) becomes (160,
		// 80, 5) with z unchanged, and x and y scale the same way.
		m_fScaleRatio = Screen.width / 800f;
		SetScreenScale(logoTitle01);
		SetScreenScale(logoTitle02);
		SetScreenScale(logoSlash);
	}
	
	void SetScreenScale(GameObject i_gObject)
	{
		Vector3 vPos = i_gObject.transform.localPosition;
		Vector3 vScale = i_gObject.transform.localScale;
			
		vPos = new Vector3(vPos.x * m_fScaleRatio, vPos.y * m_fScaleRatio, vPos.z);
		vScale = new Vector3(vScale.x * m_fScaleRatio, vScale.y * m_fScaleRatio, vScale.z);
			
		i_gObject.transform.localPosition = vPos;
		i_gObject.transform.localScale = vScale;		
	}
		
	// Update is called once per frame
	void Update () {
	}
	
	public void TitleStart()
	{
		if (UserInfoManager.GetInstance.settingInfo.bUseFXSound) {
			logoSound.Play();
		}
		
		// Delays stagger the parts: the first title starts at 0 s, the second at 1.59 s and the
		// slash at 2.7 s, each moving for 0.5 s. Every target is multiplied by width/800 so it
		// lines up with the scaling done in Start.
		iTween.MoveTo(logoTitle01.gameObject, iTween.Hash("y",150 * Screen.width / 800f, "delay", 0f , "time", 0.5f,"easeType","spring","islocal", true));
		iTween.MoveTo(logoTitle02.gameObject, iTween.Hash("y",-130 * Screen.width / 800f, "z", 0f, "delay", 1.59f , "time", 0.5f,"easeType","spring","islocal", true));
		iTween.MoveTo(logoSlash.gameObject, iTween.Hash("x",1500 * Screen.width / 800f, "z", -10f, "delay", 2.7f , "time", 0.5f,"easeType","spring", "islocal", true));
		iTween.ScaleFrom(logoTitle02.gameObject, iTween.Hash("x", 100f * Screen.width / 800f, "y", 100f * Screen.width / 800f, "delay",1.7f));
		iTween.ScaleTo(logoTitle02.gameObject , iTween.Hash("x", 1f * Screen.width / 800f , "y", 1f * Screen.width / 800f , "delay",1.7f,  "time", 0.3f, "easeType","spring"));
	}
}
