using UnityEngine;

/// <summary>
/// The game's static settings and flags: the server set, the session flags that windows hand to each
/// other, and the run's tuning values (the defaults below; a round start overwrites most of them).
/// </summary>
public class GlobalValue
{
	public enum DevModeItem
	{
		Local	= 0,
		Log		= 40,
	}

	// Server and build
	public static int		DevMode				= 0;
	public static bool		IsLog				= false;
	public static bool		IsGameNet			= true;			// false: offline, tables from Resources
	public static string	szWebURL			= string.Empty;
	public static string	szDownURL			= string.Empty;
	public static string	ResultCode			= "0000";
	// Key and IV of the help and homepage links; the service's own values are not in the tree.
	public static string	KeyValue			= "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";
	public static string	IvValue				= "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";

	// Session flags
	public static bool		bGuest				= false;
	public static bool		bResigning			= false;
	public static bool		bIsPop				= false;
	public static bool		bBestScore			= false;
	public static bool		bChangeIntimateRate	= false;
	public static bool		bRefreshRankList	= false;
	public static bool		IsSchoolOK			= false;
	public static int		nUnregister			= 0;			// 0 logout, 1 unregister next, 2 quit next
	public static int		nIsInviteOrSendMessage = 0;		// 1 invite or boast, 2 receive and send, 3 rank message
	public static InviteItem	inviteItem		= null;
	public static RankItem		rankItem		= null;
	public static int		DidReview			= 0;
	public static int		DidReward			= 0;
	public static int		GamePlayCount		= 0;
	public static int		IsGoldEvent			= 0;
	public static int		RewardType			= 0;
	public static int		RewardGold			= 0;
	public static float		RewardScorePerGold	= 0.01f;
	public static float		PeriodMessageTime	= 3600f;
	public static string	playerType			= string.Empty;

	// Movement
	public static float		DefaultSpeed		= 500f;
	public static float		Gravity				= 3000f;
	public static float		GlideGravity		= 600f;
	public static float		JumpSpeed1			= 1100f;
	public static float		JumpSpeed2			= 1000f;
	public static float		JumpSpeed3			= 900f;
	public static float		DashHeight			= 100f;
	public static float		CameraChangeTime	= 0.5f;

	// Attack
	public static float		AttackRange			= 200f;
	public static float		DefaultAttackRange	= 200f;
	public static float		OriginAttackRange	= 200f;
	public static float		MaxAttackRange		= 400f;
	public static float		AttackAddtionRangeHit = 50f;
	public static bool		bAttackAddRangeHit	= false;
	public static bool		bAttackAddRangeItem	= false;
	public static float		AttackDelay			= 0.3f;
	public static float		AttackSpeed			= 1f;
	public static float		PerfectKillRate		= 0.5f;
	public static float		GoodKillRate		= 1f;
	public static float		FuryScore			= 100f;
	public static bool		bActiveMonScore		= true;

	// Scores
	public static int		PerfectKillBonusScore	= 20;
	public static int		GoodKillBonusScore		= 10;
	public static int		DoubleKillBonusScore	= 30;
	public static int		TripleKillBonusScore	= 50;
	public static int		DistScoreBonus			= 2;

	// Times
	public static float		DefaultDashTime			= 3f;
	public static float		DefaultStartDashTime	= 7f;
	public static float		DefaultFuryDashTime		= 15f;
	public static float		DefaultLastDashTime		= 4f;
	public static float		DefaultHideTime			= 4f;
	public static float		DefaultIncreaseRngTime	= 4f;
	public static float		ItemInDecreaseTime		= 0f;
	public static float		DashTime				= 3f;
	public static float		StartDashTime			= 7f;
	public static float		FuryDashTime			= 15f;
	public static float		LastDashTime			= 4f;
	public static float		NormalHideTime			= 4f;
	public static float		IncreaseRngTime			= 4f;
	public static float		BonusHideTime			= 2f;
	public static float		SafeAreaVisibleTime		= 3f;
	public static float		StaminaTime				= 480f;
	public static float		ItemFlashAlhpaCycleTime	= 0.4f;
	public static int		ItemFlashAlphaCount		= 3;

	// Distances
	public static float		PlayerBox			= 50f;
	public static float		ItemDistance		= 30f;
	public static float		MagnetDistance		= 600f;
	public static float		EnemyDistance		= 50f;
	public static float		ProjectTileSize		= 30f;
}
