using UnityEngine;

// The build takes TutorialID from SoundEnum.cs, whose names key the TutorialList table.
#if LOBBY_TUTORIAL_ID
public enum TutorialID
{
	BASICS,
	BASICS_JUMP,
	DOWNGRADE_TIMERATE,
	USE_FURY,
	WRAP_UP_RESULT,
	DESCRIPTION_EQUIPMENT,
	DESCRIPTION_PET,
	DESCRIPTION_COMBINETIP,
	DESCRIPTION_CRAFT,
	DESCRIPTION_ACCESSORY,
	BUY_ITEM,
	EQUIP_ITEM,
	TUTORIAL_RESTART,
	TUTORIAL_END,
	MAX_TUTORIAL,
}
#endif


/// <summary>
/// Shows table-driven tutorial steps, pauses play, and runs each step's end action once the step is
/// dismissed.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	// 이 스크립트 안에서만 인스턴스를 생성하고 다른 스크립트에서 인스턴스를 생성하지 못하도록 제한을 건다.
	private static TutorialManager s_instance = null;
	// 인스턴스가 생성되면 읽기만 가능하고 쓰는건 불가능하게 한다.
	public static TutorialManager GetInstance
	{
		get
		{
			// 인스턴스가 없으면 Scene 내에 있는 TutorialManager를 찾는다.
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
			}
			
			// TutorialManager가 Scene내에 없으면 새로 생성한다.
			if(s_instance == null)
			{
				GameObject go = new GameObject("TutorialManager");
				s_instance = go.AddComponent<TutorialManager>();
			}
			return s_instance;
		}
	}
	
	void OnApplicationQuit()	// 어플리케이션이 종료될때 인스턴스를 없앤다.
	{
		s_instance = null;
	}
	
	public TutorialContents tutorialContents;

	public GameObject tutorialText;

	// 진행도에 따라서, 튜토리얼을 보여준다.
	private string m_szCurTutorialID;

	// 테이블 원본.
	private TableManager m_tableManager;

	//임시 포인터.
	private TableManager.TutorialListData m_curData;
	private TableManager.TutorialScriptData m_curScriptTitle;
	private TableManager.TutorialScriptData m_curScriptComment;

	private bool m_bInputLock = false;
	
	private bool m_bCoroutineLock = false;

	private MovePlayer m_movePlayer;

	public bool inputLock		{ get { return m_bInputLock; }	set { m_bInputLock = value; } }

	// Use this for initialization
	void Start ()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}		
		m_movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		m_tableManager = TableManager.GetInstance;
		m_bCoroutineLock = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


	// 화면에 튜토리얼을 보여줍니다.
	public void ShowTutorial(TutorialID i_eTutorialID)
	{	
		if(GameManager.GetInstance.bTutorial == false)
			return;
		
		tutorialContents.gameObject.SetActive(true);

		// The enum name is the key into the tutorial list table, so the enum names and the table
		// keys must match exactly.
		m_szCurTutorialID = i_eTutorialID.ToString();

		m_curData = (TableManager.TutorialListData)m_tableManager.GetHashData<TableManager.TutorialListData>("TutorialList", m_szCurTutorialID);
		m_curScriptTitle = (TableManager.TutorialScriptData)m_tableManager.GetHashData<TableManager.TutorialScriptData>("TutorialScript", m_curData.szTitleID);
		m_curScriptComment = (TableManager.TutorialScriptData)m_tableManager.GetHashData<TableManager.TutorialScriptData>("TutorialScript", m_curData.szCommentID);

		tutorialContents.SetScripts(m_curScriptTitle.szKor, m_curScriptComment.szKor);
		tutorialContents.SetContents(m_curData);

		// The pause comes after the contents are set up, so the pop-up is ready before play
		// freezes.
		GameManager.GetInstance.SetPause(PlayerState.Pause);
	}

	// 튜토리얼 숨기기.
	public void HideTutorial()
	{
		tutorialContents.gameObject.SetActive(false);
		GameManager.GetInstance.SetPause(PlayerState.Play);
	}

	public void RunTutorialBehaviour()
	{

		// End actions from the table: 0 attack, 1 jump, 2 rage, 3 unlock input, 4 lock input, 5
		// end the tutorial. Any other value does nothing.
		if(m_curData.nEndBehaviour == 0)
		{
			GameFrame dGameFrame = GameManager.GetInstance.gameFrame;
			if(dGameFrame.movePlayer)
				dGameFrame.movePlayer.OnAttack();
		}
		else if(m_curData.nEndBehaviour == 1)
		{
			GameFrame dGameFrame = GameManager.GetInstance.gameFrame;
			if(dGameFrame.movePlayer)
				dGameFrame.movePlayer.OnJump();
		}
		else if(m_curData.nEndBehaviour == 2)
		{
			GameManager.GetInstance.OnFury();
		}
		else if(m_curData.nEndBehaviour == 3)
		{
			m_bInputLock = false;
		}
		else if(m_curData.nEndBehaviour == 4)
		{
			m_bInputLock = true;
		}
		else if(m_curData.nEndBehaviour == 5)
		{
			GameManager.GetInstance.bTutorial = false;
			m_bInputLock = false;
			tutorialText.SetActive(false);
			m_movePlayer.EndTutorial();
		}
	}

	public void SendTutorialInfo()
	{
		int messageBoxIndex = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		StartCoroutine(UserInfoManager.GetInstance.ReqCompleteTuto(messageBoxIndex));
	}
}
