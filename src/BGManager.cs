using UnityEngine;

/// <summary>
/// The map's background: the normal one or the fury one.
/// </summary>
public class BGManager : MonoBehaviour
{
	public GameObject	goNormalBG;
	public GameObject	goFuryBG;

	public void ChangeBG(BGType eType)
	{
		if (goNormalBG)
			goNormalBG.SetActive(eType == BGType.BG_NORMAL);
		if (goFuryBG)
			goFuryBG.SetActive(eType == BGType.BG_FURY);
	}
}
