/// <summary>
/// Plain data holders with public fields: currency amounts, grid entries, settings flags,
/// notice-dismissal records, a user profile with a derived friend profile, and mission definitions.
/// Only the user and mission types have behavior, a Clear method that blanks their string fields.
/// </summary>
public class UserData
{
	public int nCash					= 0;
	public int nGamePoint				= 0;
}

public class GridListInfo
{
	public int		nType;
	public string	szUid;
	public string	szThumb;
	public bool		bEnable;
}

public class SettingInfo
{
	public string	szVer;
	public bool		bUseBGSound;
	public bool		bUseFXSound;
	public bool		bInverseControl;
	public bool		bUsePush;
	public bool		bLowQuality;
}

public class NoticeDisableInfo
{
	public string noticeIndex;
	public string disableTime;
}

public class KakaoLocalUser
{
	public long			nUserID;
	public string		szUserID;
	public string		szNickname;
	public string		szThumbnail;
	public bool			bBlocked;

	public string		szHashedTalkUserID;	

	/// <summary>
	/// The numeric ID and the blocked flag are left unchanged.
	/// </summary>
	public void Clear()
	{
		szUserID		= string.Empty;
		szNickname		= string.Empty;
		szThumbnail		= string.Empty;
		szHashedTalkUserID = string.Empty;
	}
}

/// <summary>
/// The inherited Clear does not reset the fields declared here.
/// </summary>
public class KakaoFreindInfo : KakaoLocalUser
{
	public string		szFriendNickname;

	public bool			bSupportedDeivce;
	
	public int			nType;

	//friend & invite & reject info
	public int			nMsgID;

	// 0: 초대전, 1: 초대함, 2: 초대받음, 3: 앱설치완료
	public int			nState;
	
}

public class MissionInfo
{
	public int			nMissionType;
	public string		szMissionIndex;
	public string		szConditionIndex;
	public int			nConditionType;		// 해당 Mission을 완료하기 위한 조건 조건달성시 해당 클래스는 사라짐
	public int			nTargetScore;
	public int			nTargetDistance;	
	public int			nTargetKill;
	public string		szMissionName;
	public string		szRewardInfo;		// 보상보표
	public string		szRewardThumb;		// 보상미니어처

	/// <summary>
	/// The numeric type, target and condition fields are left unchanged.
	/// </summary>
	public void Clear()
	{
		szConditionIndex	= string.Empty;
		szMissionIndex		= string.Empty;
		szMissionName		= string.Empty;
		szRewardInfo		= string.Empty;
		szRewardThumb		= string.Empty;
	}
}
