/*
 * Describes the XML shapes the game reads through XmlSerializer into plain objects. Each record
 * class maps its public fields one to one onto XML attributes, and the three collection classes
 * are document roots that hold arrays of records under wrapper elements. A response is
 * deserialized by handing one root type to an XmlSerializer, and callers then read the fields
 * directly because the records have no behaviour. An absent attribute leaves its field at zero or
 * null, but attribute text that does not parse as the field's type makes the whole deserialization
 * throw.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

/// <summary>
/// One flat record with fields for several kinds of store entry: class, weapon, helper, pet,
/// consume, exchange and pay. An element that omits the attributes of the other kinds leaves those
/// fields at zero or null. ItemType and PriceType are plain integers whose meanings are not defined
/// here.
/// </summary>
public class StoreItem
{
	/// <summary>
	/// The XML must match the attribute name, not the field name. A field can be renamed freely,
	/// but changing this string changes which attribute is read.
	/// </summary>
	[XmlAttributeAttribute("ClassIndex")]
	public string ClassIndex;

	[XmlAttributeAttribute("ClassName")]
	public string ClassName;

	[XmlAttributeAttribute("ClassComment")]
	public string ClassComment;

	/// <summary>
	/// XmlSerializer parses float attributes culture-invariantly, so "1.5" reads the same on every
	/// device locale, while "1,5" makes deserialization throw.
	/// </summary>
	[XmlAttributeAttribute("ClassStarRate")]
	public float ClassStarRate;

	[XmlAttributeAttribute("ClassStarMaxRate")]
	public float ClassStarMaxRate;

	[XmlAttributeAttribute("AllClassStarMaxRate")]
	public float AllClassStarMaxRate;

	[XmlAttributeAttribute("AddScore")]
	public int AddScore;

	[XmlAttributeAttribute("AttackRadius")]
	public int AttackRadius;

	[XmlAttributeAttribute("AttackSpeed")]
	public int AttackSpeed;

	[XmlAttributeAttribute("AttackDelay")]
	public int AttackDelay;

	[XmlAttributeAttribute("AddGoldRate")]
	public int AddGoldRate;

	[XmlAttributeAttribute("AddScoreRate")]
	public int AddScoreRate;

	[XmlAttributeAttribute("Jump")]
	public int Jump;

	[XmlAttributeAttribute("Glide")]
	public float Glide;

	[XmlAttributeAttribute("Special")]
	public int Special;

	[XmlAttributeAttribute("IconTexture")]
	public string IconTexture;

	[XmlAttributeAttribute("Texture1")]
	public string Texture1;

	[XmlAttributeAttribute("Texture2")]
	public string Texture2;

	[XmlAttributeAttribute("ItemType")]
	public int ItemType;

	[XmlAttributeAttribute("PriceType")]
	public int PriceType;

	[XmlAttributeAttribute("Price")]
	public float Price;

	/// <summary>
	/// Flags like this one are int, not bool, so the attribute must hold integer text. A value such
	/// as "true" fails to parse and aborts deserialization of the entire document, not just this
	/// record.
	/// </summary>
	[XmlAttributeAttribute("IsDisc")]
	public int IsDisc;

	[XmlAttributeAttribute("DiscPrice")]
	public int DiscPrice;

	[XmlAttributeAttribute("IsSell")]
	public int IsSell;

	[XmlAttributeAttribute("IsNew")]
	public int IsNew;

	[XmlAttributeAttribute("IsHot")]
	public int IsHot;

	[XmlAttributeAttribute("CanBuy")]
	public int CanBuy;

	[XmlAttributeAttribute("CanGift")]
	public int CanGift;

	[XmlAttributeAttribute("IsHaveItem")]
	public int IsHaveItem;

	[XmlAttributeAttribute("IsSelect")]
	public int IsSelect;

	[XmlAttributeAttribute("ClassLevel")]
	public int ClassLevel;

	[XmlAttributeAttribute("WeaponIndex")]
	public string WeaponIndex;

	[XmlAttributeAttribute("WeaponName")]
	public string WeaponName;

	[XmlAttributeAttribute("WeaponComment")]
	public string WeaponComment;

	[XmlAttributeAttribute("WeaponLevel")]
	public int WeaponLevel;

	[XmlAttributeAttribute("BuyLevel")]
	public int BuyLevel;

	/// <summary>
	/// Nothing links MinAttackDelay, MaxAttackDelay and AttackDelay. Whatever values and ordering
	/// the XML gives are stored as they are, and the same holds for the other Min and Max pairs
	/// below.
	/// </summary>
	[XmlAttributeAttribute("MinAttackDelay")]
	public int MinAttackDelay;

	[XmlAttributeAttribute("MaxAttackDelay")]
	public int MaxAttackDelay;

	[XmlAttributeAttribute("MinAttackRadius")]
	public int MinAttackRadius;

	[XmlAttributeAttribute("MaxAttackRadius")]
	public int MaxAttackRadius;

	[XmlAttributeAttribute("WeaponStarRate")]
	public float WeaponStarRate;

	[XmlAttributeAttribute("WeaponStarMaxRate")]
	public float WeaponStarMaxRate;

	[XmlAttributeAttribute("AllWeaponStarMaxRate")]
	public float AllWeaponStarMaxRate;

	[XmlAttributeAttribute("HelperIndex")]
	public string HelperIndex;

	[XmlAttributeAttribute("HelperName")]
	public string HelperName;

	[XmlAttributeAttribute("HelperComment")]
	public string HelperComment;

	[XmlAttributeAttribute("AttackCount")]
	public int AttackCount;

	[XmlAttributeAttribute("AttackRange")]
	public int AttackRange;

	[XmlAttributeAttribute("Cooltime")]
	public int Cooltime;

	[XmlAttributeAttribute("MinAttackCount")]
	public int MinAttackCount;

	[XmlAttributeAttribute("MinAttackRange")]
	public int MinAttackRange;

	[XmlAttributeAttribute("MinCooltime")]
	public int MinCooltime;

	[XmlAttributeAttribute("MaxAttackCount")]
	public int MaxAttackCount;

	[XmlAttributeAttribute("MaxAttackRange")]
	public int MaxAttackRange;

	[XmlAttributeAttribute("MaxCooltime")]
	public int MaxCooltime;

	/// <summary>
	/// Dates stay as raw strings, so their format is whatever the XML supplies and any parsing is
	/// left to the caller.
	/// </summary>
	[XmlAttributeAttribute("DiscStartDate")]
	public string DiscStartDate;

	[XmlAttributeAttribute("DiscEndDate")]
	public string DiscEndDate;

	[XmlAttributeAttribute("HelperLevel")]
	public int HelperLevel;

	[XmlAttributeAttribute("HelperStarRate")]
	public float HelperStarRate;

	[XmlAttributeAttribute("HelperStarMaxRate")]
	public float HelperStarMaxRate;

	[XmlAttributeAttribute("AllHelperStarMaxRate")]
	public float AllHelperStarMaxRate;

	[XmlAttributeAttribute("TipTitle")]
	public string TipTitle;

	[XmlAttributeAttribute("TipContent")]
	public string TipContent;

	[XmlAttributeAttribute("PetIndex")]
	public string PetIndex;

	[XmlAttributeAttribute("PetName")]
	public string PetName;

	[XmlAttributeAttribute("PetComment")]
	public string PetComment;

	[XmlAttributeAttribute("PetLevel")]
	public int PetLevel;

	[XmlAttributeAttribute("ConsumeIndex")]
	public string ConsumeIndex;

	[XmlAttributeAttribute("ConsumeName")]
	public string ConsumeName;

	[XmlAttributeAttribute("ConsumeComment")]
	public string ConsumeComment;

	[XmlAttributeAttribute("Amount")]
	public int Amount;

	[XmlAttributeAttribute("ExchangeIndex")]
	public string ExchangeIndex;

	[XmlAttributeAttribute("ExchangeName")]
	public string ExchangeName;

	[XmlAttributeAttribute("ExchangeComment")]
	public string ExchangeComment;

	[XmlAttributeAttribute("PayIndex")]
	public string PayIndex;

	[XmlAttributeAttribute("PayName")]
	public string PayName;

	[XmlAttributeAttribute("PayComment")]
	public string PayComment;

	[XmlAttributeAttribute("IsExperience")]
	public int IsExperience;

	[XmlAttributeAttribute("ExperienceIndex")]
	public int ExperienceIndex;
}

/// <summary>
/// XmlSerializer needs a public parameterless constructor. None is declared, so the implicit one
/// serves for this and every other class here; adding a constructor with parameters means a
/// parameterless one must be declared as well.
/// </summary>
public class IntimateRateInfo
{
	[XmlAttributeAttribute("IntimateRate")]
	public int IntimateRate;

	[XmlAttributeAttribute("InviteCount")]
	public int InviteCount;

	/// <summary>
	/// RewardType is a bare integer, and nothing in this class ties it to which of the gold, ruby,
	/// weapon or class fields applies.
	/// </summary>
	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("WeaponIndex")]
	public string WeaponIndex;

	[XmlAttributeAttribute("ClassIndex")]
	public string ClassIndex;
}

/// <summary>
/// Settings and counters read at the start of a round, holding retry, mission condition, heart and
/// timing values side by side in one element.
/// </summary>
public class GameStart
{
	[XmlAttributeAttribute("PlayCount")]
	public int PlayCount;

	[XmlAttributeAttribute("PlayCountLastUseDate")]
	public string PlayCountLastUseDate;

	[XmlAttributeAttribute("RemainedRetryCount")]
	public int RemainedRetryCount;

	[XmlAttributeAttribute("RetryPriceType")]
	public int RetryPriceType;

	[XmlAttributeAttribute("RetryPrice")]
	public int RetryPrice;

	[XmlAttributeAttribute("MissionIndex")]
	public string MissionIndex;

	[XmlAttributeAttribute("ConditionIndex")]
	public string ConditionIndex;

	[XmlAttributeAttribute("ConditionDesc")]
	public string ConditionDesc;

	[XmlAttributeAttribute("ConditionType")]
	public int ConditionType;

	[XmlAttributeAttribute("TargetScore")]
	public int TargetScore;

	[XmlAttributeAttribute("TargetDistance")]
	public int TargetDistance;

	[XmlAttributeAttribute("TargetKill")]
	public int TargetKill;

	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	/// <summary>
	/// Unlike the int RewardGold in the other reward records, this field and RewardRuby are
	/// strings. The attribute text is kept unparsed, so a caller that needs a number must convert
	/// it.
	/// </summary>
	[XmlAttributeAttribute("RewardGold")]
	public string RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public string RewardRuby;

	[XmlAttributeAttribute("ConsumeIndex")]
	public string ConsumeIndex;

	[XmlAttributeAttribute("TotalHeartCount")]
	public int TotalHeartCount;

	[XmlAttributeAttribute("MyHeartCount")]
	public int MyHeartCount;

	[XmlAttributeAttribute("GoldRate")]
	public float GoldRate;

	/// <summary>
	/// These timings are floats and share the culture-invariant parsing rule, so a decimal comma in
	/// the XML fails deserialization.
	/// </summary>
	[XmlAttributeAttribute("StartDashTime")]
	public float StartDashTime;

	[XmlAttributeAttribute("FuryDashTime")]
	public float FuryDashTime;

	[XmlAttributeAttribute("LastDashTime")]
	public float LastDashTime;

	[XmlAttributeAttribute("DashTime")]
	public float DashTime;

	[XmlAttributeAttribute("HideTime")]
	public float HideTime;

	[XmlAttributeAttribute("IncreaseRangeTime")]
	public float IncreaseRangeTime;

	[XmlAttributeAttribute("DistScoreBonus")]
	public int DistScoreBonus;

	[XmlAttributeAttribute("ActiveMonsScore")]
	public int ActiveMonsScore;
}

/// <summary>
/// The reward trio of type, gold and ruby recurs in CouponInfo and DailyAttReward without a shared
/// base type. Code that handles rewards therefore has to treat each class separately.
/// </summary>
public class IntimateReward
{
	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("RewardItem")]
	public string RewardItem;
}

public class PkgInfo
{
	[XmlAttributeAttribute("PkgName")]
	public string PkgName;
}

/// <summary>
/// Same reward trio as IntimateReward, but the extra reference is a ConsumeIndex string rather than
/// RewardItem.
/// </summary>
public class CouponInfo
{
	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("ConsumeIndex")]
	public string ConsumeIndex;
}

/// <summary>
/// Holds two URL strings exactly as the attributes give them, and nothing here checks their form.
/// </summary>
public class ServiceUrl
{
	[XmlAttributeAttribute("szWebURL")]
	public string szWebURL;

	[XmlAttributeAttribute("szDownURL")]
	public string szDownURL;
}

/// <summary>
/// Daily and IsDailyReward are plain integers. This class does not check them against each other or
/// against the reward fields.
/// </summary>
public class DailyAttReward
{
	[XmlAttributeAttribute("Daily")]
	public int Daily;

	[XmlAttributeAttribute("IsDailyReward")]
	public int IsDailyReward;

	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("ConsumeIndex")]
	public string ConsumeIndex;
}

/// <summary>
/// Pairs a stage number with an AddScore value. Nothing here orders records or rejects duplicate
/// Stage values.
/// </summary>
public class StageData
{
	[XmlAttributeAttribute("Stage")]
	public int Stage;

	[XmlAttributeAttribute("AddScore")]
	public int AddScore;
}

public class PlayCountGachaBasic
{
	[XmlAttributeAttribute("PlayCount")]
	public int PlayCount;
}

public class RecommendFriend
{
	[XmlAttributeAttribute("NickName")]
	public string NickName;
}

public class SchoolRankInfo
{
	[XmlAttributeAttribute("SchoolName")]
	public string SchoolName;

	[XmlAttributeAttribute("Rank")]
	public int Rank;
}

/// <summary>
/// Results returned at the end of a round, mixing currency totals, best records, pet progress and
/// several check settings in one flat element.
/// </summary>
public class RoundEndInfo
{
	[XmlAttributeAttribute("Ruby")]
	public int Ruby;

	[XmlAttributeAttribute("Gold")]
	public int Gold;

	[XmlAttributeAttribute("BestScore")]
	public int BestScore;

	[XmlAttributeAttribute("BestScoreClassIndex")]
	public string BestScoreClassIndex;

	[XmlAttributeAttribute("BestDistance")]
	public int BestDistance;

	[XmlAttributeAttribute("BestComboCount")]
	public int BestComboCount;

	[XmlAttributeAttribute("PlayCount")]
	public int PlayCount;

	[XmlAttributeAttribute("GamePlayCount")]
	public int GamePlayCount;

	/// <summary>
	/// Like the other date fields, this one stays a string, so it is carried through exactly as
	/// sent.
	/// </summary>
	[XmlAttributeAttribute("PlayCountLastUseDate")]
	public string PlayCountLastUseDate;

	[XmlAttributeAttribute("PetIndex")]
	public string PetIndex;

	[XmlAttributeAttribute("PetLevel")]
	public int PetLevel;

	[XmlAttributeAttribute("PetMaxExp")]
	public int PetMaxExp;

	[XmlAttributeAttribute("PetPlayCount")]
	public int PetPlayCount;

	[XmlAttributeAttribute("PetExp")]
	public int PetExp;

	[XmlAttributeAttribute("MovementType")]
	public int MovementType;

	[XmlAttributeAttribute("LaunchCheckFrequency")]
	public int LaunchCheckFrequency;

	[XmlAttributeAttribute("LaunchExerRate")]
	public int LaunchExerRate;

	[XmlAttributeAttribute("CheckFrequency")]
	public int CheckFrequency;

	[XmlAttributeAttribute("CheckCooldown")]
	public int CheckCooldown;

	[XmlAttributeAttribute("ExerRate")]
	public int ExerRate;

	/// <summary>
	/// IsSuperPet and IsGoldEvent follow the int flag rule, so they need integer text in the XML.
	/// </summary>
	[XmlAttributeAttribute("IsSuperPet")]
	public int IsSuperPet;

	[XmlAttributeAttribute("IsGoldEvent")]
	public int IsGoldEvent;

	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;
}

/// <summary>
/// XmlRoot fixes the root element name. An XmlSerializer built for this type accepts only a
/// document whose root element is BuildInfoCollection and throws on any other root.
/// </summary>
[Serializable]
[XmlRoot("BuildInfoCollection")]
public class BuildInfoCollection
{
	/// <summary>
	/// XmlArray names the wrapper element and XmlArrayItem names its children, so ResultCode
	/// elements nest inside a single ResultStatus element. An empty wrapper yields an empty array,
	/// while a missing wrapper leaves the property null, so callers should check for null before
	/// indexing.
	/// </summary>
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("GameTipInfos"), XmlArrayItem("GameTipInfo", typeof(GameTipInfo))]
	public GameTipInfo[] GameTipInfo { get; set; }

	[XmlArray("BuildInfos"), XmlArrayItem("BuildInfo", typeof(BuildInfo))]
	public BuildInfo[] BuildInfo { get; set; }

	[XmlArray("PkgInfos"), XmlArrayItem("PkgInfo", typeof(PkgInfo))]
	public PkgInfo[] PkgInfo { get; set; }
}

/// <summary>
/// Follows the same root and wrapper pattern as BuildInfoCollection. A missing LoginChecks element
/// therefore leaves LoginCheck null rather than empty.
/// </summary>
[Serializable]
[XmlRoot("LoginCheckCollection")]
public class LoginCheckCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("LoginChecks"), XmlArrayItem("LoginCheck", typeof(LoginCheck))]
	public LoginCheck[] LoginCheck { get; set; }
}

/// <summary>
/// Declares UserChecks before ResultStatus, the reverse of the other two roots. When an instance is
/// serialized, elements are written in declaration order, so output from this type lists UserChecks
/// first.
/// </summary>
[Serializable]
[XmlRoot("UserCheckCollection")]
public class UserCheckCollection
{
	[XmlArray("UserChecks"), XmlArrayItem("UserCheck", typeof(UserCheck))]
	public UserCheck[] UserCheck { get; set; }

	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }
}
