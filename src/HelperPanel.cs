using UnityEngine;

/// <summary>
/// The two helper buttons of the run, the helpers they summon and their cut-ins.
/// </summary>
public class HelperPanel : MonoBehaviour
{
	public HelperButton[]	helperButton	= new HelperButton[2];
	public MoveHelper[]		moveHelper		= new MoveHelper[2];
	public HelperCutIn		helperCutIn;

	/// <summary>
	/// Shows a button for each helper the account has equipped, with its cool time.
	/// </summary>
	public void SetData()
	{
		UserInfo info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		string[] aszIndex = { info.HelperIndex1, info.HelperIndex2 };
		int[] anCoolTime = { info.HelperCooltime1, info.HelperCooltime2 };
		for (int i = 0; i < helperButton.Length; ++i)
		{
			if (helperButton[i] == null)
				continue;
			bool bHave = !string.IsNullOrEmpty(aszIndex[i]) && aszIndex[i] != "0";
			helperButton[i].gameObject.SetActive(bHave);
			helperButton[i].SetData(this, i, anCoolTime[i]);
		}
	}
}
