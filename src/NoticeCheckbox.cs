/*
 * Passes the state of a notice checkbox to NetInfo. Start finds the NativeManager and NetInfo
 * scene objects by name, and OnActivate forwards each new checkbox state to
 * NetInfo.SetNoticeCheckboxStatus.
 */
using UnityEngine;

public class NoticeCheckbox : MonoBehaviour {

	//---------------------------------------------------------------------------------------
	// Public Variable
	//---------------------------------------------------------------------------------------
	public UICheckbox	checkboxDisable = null;			// 푸시 체크박스

	//---------------------------------------------------------------------------------------
	// Member Variable
	//---------------------------------------------------------------------------------------

	private NativeManager	nativeManager	= null;		// 네이티브 매니져
	private	NetInfo			netInfo			= null;		// 넷인포

	//---------------------------------------------------------------------------------------
	// Member Function
	//---------------------------------------------------------------------------------------

	void Start () {
		
		// Each lookup assigns its field only when the named object carries the component.
		// Otherwise the field stays null.
		if (GameObject.Find("NativeManager").GetComponent<NativeManager>())
		{
			nativeManager	= GameObject.Find("NativeManager").GetComponent<NativeManager>();
		}

		if (GameObject.Find("NetInfo").GetComponent<NetInfo>())
		{
			netInfo			= GameObject.Find("NetInfo").GetComponent<NetInfo>();
		}

	}
	
	/// <summary>
	/// bActive is the checkbox's new state. It is forwarded only when the checkboxDisable reference
	/// is assigned in the inspector.
	/// </summary>
	void OnActivate (bool bActive)
	{
		if (checkboxDisable)
		{
			netInfo.SetNoticeCheckboxStatus(bActive);
		}

	}

}
