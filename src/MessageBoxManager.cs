/*
 * Unity component that shows popup message boxes by cloning the goMessageBox template, stacking
 * each copy in front of earlier ones and handing out rising integer IDs. Callers reach it through
 * the lazy GetInstance singleton. The many AddMessageBox overloads turn a style into a title, text
 * and callback, and all but the special data, option and image ones end in the six-argument
 * overload. A button press reaches CallBackMessageBox, which forwards the result by SendMessage to
 * the stored target and then removes the box. Boxes can also be removed by name or ID, or all at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBoxManager : MonoBehaviour
{
	/// <summary>
	/// Optional busy indicator shown and hidden by ShowIndicator and HideIndicator;
	/// bActiveIndicator mirrors its state.
	/// </summary>
	public GameObject goIndicator;
	public bool bActiveIndicator = false;

	static MessageBoxManager s_instance = null;
	
	/// <summary>
	/// Looks for an existing manager in the scene first. If none exists it builds a new GameObject,
	/// but that copy has no goMessageBox assigned, so every Add method on it returns -1 until a
	/// template is set.
	/// </summary>
	public static MessageBoxManager GetInstance {
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType (typeof(MessageBoxManager)) as MessageBoxManager;
			}

			if (s_instance == null) {
				GameObject obj = new GameObject ("MessageBoxManager");
				s_instance = obj.AddComponent<MessageBoxManager> ();
			}
			
			return s_instance;
		}
	}

	void OnApplicationQuit ()
	{
		// Clearing the static reference on quit makes GetInstance look the manager up again
		// instead of returning a stale object.
		s_instance = null;
	}
	
	/// <summary>
	/// Template box that every Add method clones; when it is null those methods return -1 and
	/// create nothing.
	/// </summary>
	public MessageBox goMessageBox;
	
	/// <summary>
	/// Boxes created and not yet removed, in creation order; its count also drives the z offset of
	/// each new box.
	/// </summary>
	List <MessageBox> listMessageBox = new List<MessageBox>();
	
	/// <summary>
	/// Last ID handed out: it only grows, so the first box gets 1 and IDs are not reused after
	/// removals.
	/// </summary>
	int nMsgCount = 0;
	
	void Awake ()
	{
		nMsgCount = 0;
	}
	
	public int AddMessageBox (MBStyle eStyle, 
	                          string szTitle, 
		                      string szMessage, 
		                      string szMsgBoxName)
	{
	    return AddMessageBox (eStyle, szTitle, szMessage, szMsgBoxName, null, string.Empty);
	}

	public int AddMessageBox (MBStyle eStyle, 
	                          string szTitle, 
	                          string szMessage)
	{
		if (eStyle == MBStyle.Error)
		{
			// Errors made through this overload call back CompleteError on this manager when
			// dismissed.
			return AddMessageBox (eStyle, szTitle, szMessage, string.Empty, gameObject, "CompleteError");
		}
		return AddMessageBox (eStyle, szTitle, szMessage, string.Empty, null, string.Empty);
	}

	public int AddMessageBox (MBStyle eStyle, 
	                          string szTitle, 
	                          string szMessage, 
	                          GameObject goTarget, 
	                          string szMethod)
    {
	    return AddMessageBox (eStyle, szTitle, szMessage, string.Empty, goTarget, szMethod);
    }

	/// <summary>
	/// Maps a style to fixed text and a callback; any style not handled here, such as BlockNotice,
	/// returns -1 and opens nothing.
	/// </summary>
	public int AddMessageBox (MBStyle eStyle, 
		                      string szError = "")
	{
		if (eStyle == MBStyle.Error)                           
		{
			if (GlobalValue.IsLog)
			{
				return
					AddMessageBox (eStyle,
				               	   string.Empty,
				               	   "Error : " + szError,
				               	   string.Empty,
				               	   gameObject,
				               	   "CompleteError");
			}
			
			// When user info is loaded, the message is local text 0, then the first user's Uid, a
			// newline and szError, and szError also becomes the title.
			if (UserInfoManager.GetInstance != null 
			    && UserInfoManager.GetInstance.userinfoCollection != null 
			    && UserInfoManager.GetInstance.userinfoCollection.UserInfo != null
			    )
			{
				return 
					AddMessageBox(eStyle, 
					              szError,
					              GlobalText.GetInstance.GetLocalMessage(0)
					              + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid 
					              + "\n" 
					              + szError,
					              string.Empty,
					              gameObject,
					              "CompleteError"
					              );
			}
			else
			{
				// Stops only the coroutines running on this manager component before showing the
				// fixed message used when there is no user info.
				StopAllCoroutines();
				return 
					AddMessageBox(eStyle, 
				              szError,
				              "서버와 연결 할 수 없습니다.", 
				              string.Empty,
				              gameObject,
				              "CompleteError");
			}
		}
		else if (eStyle == MBStyle.Wait)
	    {
		    // Goes through the three-argument overload, which adds no callback because the style
		    // is not Error.
		    return AddMessageBox (eStyle, string.Empty, "Wating...");
		}
		else if (eStyle == MBStyle.SubWait)                                 
		{
			return 
				AddMessageBox (eStyle, string.Empty, "SubWating...");
		}
		else if (eStyle == MBStyle.Warning)
		{
			return AddMessageBox (eStyle, szError, GlobalText.GetInstance.GetLocalMessage (86));
		}
		else if (eStyle == MBStyle.LogInError)
		{
			// Shown with the Error style, so it also ends in CompleteError.
			return AddMessageBox (MBStyle.Error,
			                      szError,
                                  GlobalText.GetInstance.GetLocalMessage (42),
                                  string.Empty,
                                  gameObject,
                                  "CompleteError");
		}
		else if (eStyle == MBStyle.DataLodingError)    
		{
			return AddMessageBox (MBStyle.Error,
			                      string.Empty,
			                      "데이터를 로딩하지 못하였습니다.\n재시작 합니다.",
			                      string.Empty,
			                      gameObject,
			                      "CompleteError"
			                      );
		}
	    return -1;
	}

	/// <summary>
	/// BlockNotice and SignOut both open a BlockNotice box with the CompleteBlockNotice callback
	/// and differ only in the text key; the id is appended to the text. Other styles return -1.
	/// </summary>
	public int AddMessageBoxForBlock (MBStyle eStyle, string kakaoId)
	{
		if (eStyle == MBStyle.BlockNotice)
		{    
			return AddMessageBox (MBStyle.BlockNotice, 
							      string.Empty, 
							      GlobalText.GetInstance.GetLocalMessage (44) + kakaoId, 
							      string.Empty,
							      gameObject,
							      "CompleteBlockNotice");
		}
		else if (eStyle == MBStyle.SignOut)
		{
			return AddMessageBox (MBStyle.BlockNotice, 
							      string.Empty, 
							      GlobalText.GetInstance.GetLocalMessage(43) + kakaoId, 
							      string.Empty,
							      gameObject,
							      "CompleteBlockNotice");
		}
		else if (eStyle == MBStyle.ReSign)
		{
			return AddMessageBox (MBStyle.ReSign, 
								  string.Empty, 
								  GlobalText.GetInstance.GetLocalMessage(45) + kakaoId, 
								  string.Empty,
								  gameObject,
								  "CompleteReSignNotice");
		}
		return -1;
	}

	/// <summary>
	/// Loads scene index 0, so dismissing any error box restarts from the first scene.
	/// </summary>
	void CompleteError ()
	{
		NativeManager.bShowKakao = true;
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Only OK acts: it sets GlobalValue.nUnregister to 2 and logs out; cancel leaves everything as
	/// it is.
	/// </summary>
	void CompleteBlockNotice (bool bOk)
	{
		if (bOk)
		{
			GlobalValue.nUnregister = 2;
			
			NativeManager.Logout();
		}
	}

	/// <summary>
	/// OK sets GlobalValue.bResigning to false, while cancel quits the application.
	/// </summary>
	void CompleteReSignNotice (bool bOk)
	{
		if (bOk)
		{
			GlobalValue.bResigning = !bOk;
		}
		else
		{
			Application.Quit ();
		}
	}
	
	/// <summary>
	/// Same creation path as the other Add methods, but the box gets an object payload and a
	/// "MessageBox_Object_" name.
	/// </summary>
	public int AddMessageBoxData (MBStyle eStyle, 
	                              object data)
	{
		if (null == goMessageBox) 
		{
			return -1;
		}
		
		MessageBox mb = Instantiate (goMessageBox) as MessageBox;
		// Assigning transform.parent keeps the world pose, so scale and local position are set
		// afterwards to fit the template's parent.
		mb.transform.parent = goMessageBox.transform.parent;
		mb.transform.localScale = Vector3.one;												
		// Depth is taken before the box is added to the list, so it uses the count of boxes
		// already held.
		mb.transform.localPosition 
			= new Vector3 (0, 0, -1 + GetActiveMessageBox(eStyle));
		
		listMessageBox.Add (mb);
		
		// The returned ID is the previous counter value plus one.
		nMsgCount++;
		
		mb.name = "MessageBox_Object_" + nMsgCount;
		mb.SetID (nMsgCount);
		Debug.Log ("msgBox Index ::: " + nMsgCount.ToString());
		mb.SetName ("msgObject_" + nMsgCount.ToString());
		mb.SetMessageObject (eStyle, data);		
		
		return nMsgCount;
	}

	/// <summary>
	/// Like the text box but forwards price fields; note that SetMessageOption takes the price
	/// before szComment.
	/// </summary>
	public int AddMessageOption (MBStyle eStyle, 
		                         string szName, 
		                         string szComment,
		                         int nPriceType,
	                             string Price,
		                         GameObject goTarget, 
		                         string szMethod)
	{
		if (null == goMessageBox) {
			return -1;
		}
		
		MessageBox mb = Instantiate (goMessageBox) as MessageBox;
		mb.transform.parent = goMessageBox.transform.parent;
		mb.transform.localScale = Vector3.one;									
		mb.transform.localPosition 
			= new Vector3 (0, 0, -1 + GetActiveMessageBox(eStyle));
		
		listMessageBox.Add (mb);
		
		nMsgCount++;
		
		mb.name = "MessageBox_Option_" + nMsgCount;
		mb.SetID (nMsgCount);
		mb.SetName ("Option_" + nMsgCount.ToString());

		mb.SetMessageOption (eStyle, szName, nPriceType, Price, szComment, goTarget, szMethod);
		
		return nMsgCount;
	}

	/// <summary>
	/// Core text overload. The GameObject name "MessageBox_&lt;id&gt;" is what CallBackMessageBox
	/// matches, while szMsgBoxName is what IsOpen matches.
	/// </summary>
	public int AddMessageBox (MBStyle eStyle, 
	                          string szTitle, 
	                          string szMessage, 
	                          string szMsgBoxName, 
	                          GameObject goTarget, 
	                          string szMethod)                          
	{
		if (null == goMessageBox) {
			return -1;
		}

		MessageBox mb = Instantiate (goMessageBox) as MessageBox;
		mb.transform.parent = goMessageBox.transform.parent;
		mb.transform.localScale = Vector3.one;												
		mb.transform.localPosition 
			= new Vector3 (0, 0, -1 + GetActiveMessageBox(eStyle));
	
		listMessageBox.Add (mb);

		nMsgCount++;
	
		mb.name = "MessageBox_" + nMsgCount;
		mb.SetID (nMsgCount);
		mb.SetName (szMsgBoxName);
		mb.SetMessage (eStyle, szTitle, szMessage, goTarget, szMethod);	
		
		return nMsgCount;
	}

	/// <summary>
	/// Passes 0 for both the checkbox and the days arguments of SetImage.
	/// </summary>
	public int AddImageBox (MBStyle eStyle, 
	                        string szTitle, 
	                        Texture tex,  
	                        string szMsgBoxName, 
	                        GameObject goTarget, 
	                        string szMethod)
	{
		if (null == goMessageBox) {
			return -1;
		}
		
		MessageBox mb = Instantiate (goMessageBox) as MessageBox;
		mb.transform.parent = goMessageBox.transform.parent;
		mb.transform.localScale = Vector3.one;												
		mb.transform.localPosition 
			= new Vector3 (0, 0, -1 + GetActiveMessageBox(eStyle));
		
		listMessageBox.Add (mb);
		
		nMsgCount++;
		
		mb.name = "MessageBox_" + nMsgCount;
		mb.SetID (nMsgCount);
		mb.SetName (szMsgBoxName);
		mb.SetImage (eStyle, 0, 0, szTitle, tex, goTarget, szMethod);		
		
		return nMsgCount;
	}
	
	//special function for encyclopedia :  button with checkbox(open state)
	public int AddImageBox (MBStyle eStyle, 
	                        int checkboxEnable,
	                        int days,
	                        string szTitle, 
	                        Texture tex,  
	                        string szMsgBoxName, 
	                        GameObject goTarget, 
	                        string szMethod)
	{
		if (null == goMessageBox) {
			return -1;
		}

		MessageBox mb = Instantiate (goMessageBox) as MessageBox;
		mb.transform.parent = goMessageBox.transform.parent;
		mb.transform.localScale = Vector3.one;												
		mb.transform.localPosition 
			= new Vector3 (0, 0, -1 + GetActiveMessageBox(eStyle));

		
		listMessageBox.Add (mb);
		
		nMsgCount++;
		
		mb.name = "MessageBox_" + nMsgCount;
		mb.SetID (nMsgCount);
		mb.SetName (szMsgBoxName);
		mb.SetImage (eStyle, checkboxEnable, days, szTitle, tex, goTarget, szMethod);
		
		return nMsgCount;
	}
	
	/// <summary>
	/// Stores the price type for CompleteBuyProcess. Title key is nPriceType and comment key is 41
	/// minus it, so type 1 uses keys 1 and 40. The box ID is discarded.
	/// </summary>
	public  void AddMessageBoxNoMoney (int nPriceType)
	{
		nCurPriceType = nPriceType;
		AddMessageOption (MBStyle.NoMoney,
		                  GlobalText.GetInstance.GetLocalMessage (nPriceType),
		                  GlobalText.GetInstance.GetLocalMessage (41-nPriceType),
		                  nPriceType,
		                  string.Empty,
						  gameObject,
						  "CompleteBuyProcess");
					  
		return;
	}
	
	/// <summary>
	/// Only one pending type is kept; a later AddMessageBoxNoMoney overwrites it before an earlier
	/// box is answered.
	/// </summary>
	private int nCurPriceType = 0;
	void CompleteBuyProcess(bool bOK)
	{
		// Only acts on OK and when a GameObject named "PopWindow" exists.
		if (bOK && GameObject.Find("PopWindow")) 
		{
			PopWindow pw = GameObject.Find("PopWindow").GetComponent<PopWindow>();
			if (null != pw) 
			{
				// Type 1 opens the gold purchase and type 2 the ruby one; any other value does
				// nothing.
				if (nCurPriceType == 1) {
					pw.OnClickBuyGold();
				} else if (nCurPriceType == 2) {
					pw.OnClickBuyRuby();
				}
			}
		}
	}
	
	/// <summary>
	/// Matches active boxes by GameObject name or by szMsgBoxName.
	/// </summary>
	public void RemoveMessageBox (string szName)
	{		
		MessageBox removeMB = null;
		
		foreach (MessageBox mb in listMessageBox)
		{
			if (mb.bActive)
			{
				if (mb.name.Equals(szName) || mb.szMsgBoxName.Equals(szName))
				{
					mb.bActive = false;
					
					// Moving the box far off screen hides it at once, since Destroy only takes
					// effect later in the frame.
					mb.transform.localPosition = new Vector3 (1000.0f, 1000.0f, -1.0f);
					
					removeMB = mb;
				}
			}
		}
		
		// If nothing matched, removeMB is null and Remove does nothing.
		Remove (removeMB);
	}
	
	/// <summary>
	/// Drops the box from the list and destroys its GameObject; null is ignored.
	/// </summary>
	public void Remove (MessageBox removeMB)
	{
		if (null != removeMB)
		{
			listMessageBox.Remove (removeMB);
			Destroy (removeMB.gameObject);
		}
	}
	
	public void RemoveMessageBox (int nID)
	{
		// Negative IDs, such as the -1 an Add method returns on failure, are ignored.
		if (nID > -1)
		{
			MessageBox removeMB = null;
			
			foreach (MessageBox mb in listMessageBox)
			{
				if (mb.bActive)
				{
					if (mb.nMessaeBoxID == nID)
					{
						mb.bActive = false;
						
						mb.transform.localPosition = new Vector3 (1000.0f, 1000.0f, -1.0f);
						
						removeMB = mb;
						
						break;
					}
				}
			}
			
			Remove (removeMB);
		}
	}
	
	/// <summary>
	/// Hides and destroys every active box; boxes already marked inactive stay in the list.
	/// </summary>
	public void AllRemoveMessageBox ()
	{
		MessageBox removeMB = null;
		
		if (listMessageBox.Count > 0)
		{
			if (GlobalValue.IsLog)
			{
				Debug.Log("listMessageBox.Count : " + listMessageBox.Count);
			}	
			
			// Iterates over a copy because Remove changes listMessageBox during the loop.
			foreach (MessageBox mb in listMessageBox.ToArray())
			{
				if (mb.bActive)
				{
					mb.bActive = false;
					
					mb.transform.localPosition 
						= new Vector3 (1000.0f, 1000.0f, -1.0f);
					
					removeMB = mb;
					Remove(removeMB);
				}
			}
		}
	}

	/// <summary>
	/// Counts every listed box, active or not; eStyle does not change the result.
	/// </summary>
	public int GetActiveMessageBox(MBStyle eStyle = MBStyle.Last)
	{
		// The offset follows the number of boxes held, so the ID counter is left untouched and
		// IDs stay unique.
		// Each step pushes a box 5 units closer on z; a count of 3 gives -15, so the box sits at
		// local z -16 in front of older ones.
		return -listMessageBox.Count * 5;
	}

	/// <summary>
	/// Matches by GameObject name only and handles the first active match.
	/// </summary>
	public void CallBackMessageBox (string szName, bool bOK)
	{
		MessageBox removeMB = null;
		
		foreach (MessageBox mb in listMessageBox)
		{
			if (mb.bActive)
			{
				if (mb.name == szName)
				{	
					if (mb.goCallbackTarget != null && !string.IsNullOrEmpty(mb.szCallbackMethod))
					{
						// Notice_OK_Cancel boxes call back only on OK and pass the box's
						// cbMessage; any other style always passes bOK.
						if (mb.eMBStyle == MBStyle.Notice_OK_Cancel)
						{
							if (bOK)
							{
								mb.goCallbackTarget.SendMessage (mb.szCallbackMethod, mb.cbMessage);
							}											
						}
						else
						{
							mb.goCallbackTarget.SendMessage (mb.szCallbackMethod, bOK);
						}
					}
					
					// The box is dismissed even when it has no callback target or method.
					mb.bActive = false;
					
					mb.transform.localPosition 
						= new Vector3 (1000.0f, 1000.0f, -1.0f);
					
					removeMB = mb;							
					
					break;
				}
			}
		}
			
		Remove (removeMB);
	}
	
	/// <summary>
	/// True when an active box carries this szMsgBoxName.
	/// </summary>
	public bool IsOpen (string szMsgboxName)
	{
		foreach (MessageBox mb in listMessageBox)
		{
			if (mb.bActive && mb.szMsgBoxName == szMsgboxName)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True when at least one listed box is still active.
	/// </summary>
	public bool IsActive ()
	{
		foreach (MessageBox mb in listMessageBox)
		{				
			if (mb.bActive)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns 1 when the indicator was shown and -1 when none is assigned.
	/// </summary>
	public int ShowIndicator()
	{
		if (null != goIndicator) 
		{
			bActiveIndicator = true;
			goIndicator.SetActive (true);
			return 1;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Does nothing when no indicator is assigned.
	/// </summary>
	public void HideIndicator()
	{
		if (null != goIndicator) 
		{
			bActiveIndicator = false;
			goIndicator.SetActive (false);
		}
	}
}
