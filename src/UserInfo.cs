/*
 * Plain data classes that System.Xml.Serialization maps to and from XML elements. Each public
 * field is read from or written to the attribute named in its XmlAttributeAttribute. None of the
 * classes has methods or shared state: a serializer built for a class creates an instance through
 * the implicit parameterless constructor, then sets each field whose attribute is present.
 * UserInfo carries one user's profile and play settings, and the smaller classes carry owned
 * entries, missions, item entries, check results and a single retry value. Attributes missing from
 * the input leave fields at their defaults, 0 or null.
 */
using System.Xml.Serialization;


/// <summary>
/// With no XmlRoot attribute, the serializer expects and writes an element named UserInfo, so
/// renaming the class changes the XML it accepts. Renaming a field does not, because every
/// attribute name is given explicitly. Each int field needs integer text such as "120". Text like
/// "12.5", an empty value or a number beyond int range makes deserialization throw an
/// InvalidOperationException.
/// </summary>
public class UserInfo
{
    #region "Base Info"
    /// <summary>
    /// Uid is a string, so it round-trips as the exact text sent, and a missing Uid attribute
    /// leaves it null rather than empty.
    /// </summary>
    [XmlAttributeAttribute("Uid")]
    public string 						Uid;						// 유저 ID
    [XmlAttributeAttribute("Ruby")] 	
    public int                          Ruby;						// Ruby
    [XmlAttributeAttribute("Gold")] 
    public int 							Gold;						// 게임머니
    [XmlAttributeAttribute("AddGoldRate")] 		
    public int							AddGoldRate;				// 게임머니
    [XmlAttributeAttribute("AddScoreRate")] 
    public int 							AddScoreRate;				// 게임 점수
    [XmlAttributeAttribute("AttackRadius")] 
    public int 							AttackRadius;				// 공격 크기 
    [XmlAttributeAttribute("AttackSpeed")] 
    public int 							AttackSpeed;				// 공격 속도
    [XmlAttributeAttribute("AttackDelay")] 
    public int 							AttackDelay;
    [XmlAttributeAttribute("ShowAttackDelay")] 
    public int 							ShowAttackDelay;
    [XmlAttributeAttribute("ShowWeaponNextAttackDelay")] 
    public int 							ShowWeaponNextAttackDelay;
    /// <summary>
    /// ClassIndex, WeaponIndex, PetIndex and the helper indexes are strings, so they keep their
    /// text exactly as it appears in the XML and compare as text, not as numbers.
    /// </summary>
    [XmlAttributeAttribute("ClassIndex")] 
    public string 						ClassIndex;					// 클래스 아이디
    [XmlAttributeAttribute("ClassLevel")] 
    public int 							ClassLevel;					// 클래스 레벨
    [XmlAttributeAttribute("ClassGender")] 
    public int 							ClassGender;				// 클래스 성별
    [XmlAttributeAttribute("ClassJump")] 
    public int 							ClassJump;					// 클래스 점프 여부
    [XmlAttributeAttribute("ClassNextAddGoldRate")] 
    public int 							ClassNextAddGoldRate;		// 다음레벨 금액 증가 %
    [XmlAttributeAttribute("ClassNextAddScoreRate")] 
    public int 							ClassNextAddScoreRate;		// 다음레벨 점수 증가 %
    [XmlAttributeAttribute("ClassUpgradePrice")] 
    public int 							ClassUpgradePrice;			// 업그레이드 가격
    [XmlAttributeAttribute("ClassMaxLevel")] 
    public int							ClassMaxLevel;				// 클래스 MAX 레벨
    /// <summary>
    /// Float fields are parsed in the XML number format, which always uses a dot as the decimal
    /// separator whatever the device culture, so "0.75" reads as 0.75 everywhere.
    /// </summary>
    [XmlAttributeAttribute("ClassGlide")] 
    public float						ClassGlide;					// 낙하시 감속 계수
    [XmlAttributeAttribute("ClassFuryStart")] 
    public int							ClassFuryStart;				// 광란 발동 시작 점수
    [XmlAttributeAttribute("WeaponIndex")] 
    public string 						WeaponIndex;				// 무기 아이디
    [XmlAttributeAttribute("WeaponLevel")] 
    public int 							WeaponLevel;				// 무기 레벨
    [XmlAttributeAttribute("WeaponUpgradePriceType")] 
    public int 							WeaponUpgradePriceType;		// 무기 업그레이드 가격 유형
    [XmlAttributeAttribute("WeaponUpgradePrice")] 
    public int 							WeaponUpgradePrice;			// 무기 업그레이드 가격
    /// <summary>
    /// WeaponMaxLevel is a float while ClassMaxLevel is an int, so an attribute value of "10" reads
    /// as 10.0, and any comparison with the int WeaponLevel promotes the level to float.
    /// </summary>
    [XmlAttributeAttribute("WeaponMaxLevel")] 
    public float							WeaponMaxLevel;				// 무기 MAX 레벨
    [XmlAttributeAttribute("WeaponNextAttackRadius")] 
    public float							WeaponNextAttackRadius;		// 무기 다음레벨 공격 크기
    [XmlAttributeAttribute("WeaponNextAttackSpeed")]
    public float							WeaponNextAttackSpeed;		// 무기 다음레벨 공격 속도
    [XmlAttributeAttribute("WeaponPerfectRate")] 
    public float							WeaponPerfectRate;			// 무기 퍼펙트 비율
    [XmlAttributeAttribute("OrbDropRate")] 
    public int							OrbDropRate;				// 구슬 획득 보정
    [XmlAttributeAttribute("FuryGainUP")] 
    public int							FuryGainUP;					// 광란 획득 보정
    [XmlAttributeAttribute("AddScore")] 
    public int							AddScore;					// 추가 획득 점수
    /// <summary>
    /// The Relay fields below repeat the class, weapon and modifier fields above under their own
    /// attribute names, so each is filled on its own. IsRelayClass is an int rather than a bool,
    /// and any integer that arrives is stored as given.
    /// </summary>
    [XmlAttributeAttribute("IsRelayClass")] 
    public int							IsRelayClass;				// 릴레이 클래스 여부
    [XmlAttributeAttribute("RelayClassIndex")] 
    public string 						RelayClassIndex;			// 릴레이 클래스 아이디
    [XmlAttributeAttribute("RelayClassGender")] 
    public int 							RelayClassGender;			// 릴레이 클래스 성별
    [XmlAttributeAttribute("RelayClassJump")] 
    public int 							RelayClassJump;				// 릴레이 클래스 점프 여부
    [XmlAttributeAttribute("RelayClassLevel")] 
    public int 							RelayClassLevel;			// 릴레이 클래스 레벨
    [XmlAttributeAttribute("RelayWeaponIndex")] 
    public string 						RelayWeaponIndex;			// 릴레이 무기 아이디
    [XmlAttributeAttribute("RelayAttackRadius")] 
    public int 							RelayAttackRadius;			// 릴레이 공격 크기 
    [XmlAttributeAttribute("RelayAttackSpeed")] 
    public int 							RelayAttackSpeed;			// 릴레이 공격 속도
    [XmlAttributeAttribute("RelayOrbDropRate")] 
    public int							RelayOrbDropRate;			// 릴레이 구슬 획득 보정
    [XmlAttributeAttribute("RelayFuryGainUP")] 
    public int							RelayFuryGainUP;			// 릴레이 광란 획득 보정
    [XmlAttributeAttribute("RelayAttackDelay")] 
    public int 							RelayAttackDelay;
    [XmlAttributeAttribute("RelayWeaponPerfectRate")]     
    public float						RelayWeaponPerfectRate;
    [XmlAttributeAttribute("RelayClassGlide")]     
    public float						RelayClassGlide;
    [XmlAttributeAttribute("RelayClassFuryStart")]     
    public int							RelayClassFuryStart;		// 릴레이 광란 발동 시작 점수




    /// <summary>
    /// NewbieMode is an int switch, so its value is stored as given. NewbieShieldCount and
    /// NewbieDistance are separate attributes and keep whatever values arrive even when the mode is
    /// 0.
    /// </summary>
    [XmlAttributeAttribute("NewbieMode")]   
    public int                          NewbieMode;                 // 뉴비 모드 On / Off
    [XmlAttributeAttribute("NewbieShieldCount")]   
    public int                          NewbieShieldCount;          // 뉴비 모드 보호막 회수
    [XmlAttributeAttribute("NewbieDistance")] 
    public float                        NewbieDistance;             // 뉴비 모드 참조 거리
 
    #endregion


    #region "Mix"
    /// <summary>
    /// Regions and field order have no effect on reading, because XML attributes are matched by
    /// name and their order within the element does not matter.
    /// </summary>
    [XmlAttributeAttribute("PetIndex")] 
    public string 							PetIndex;					// 펫 아이디
    [XmlAttributeAttribute("PetLevel")] 
    public int 								PetLevel;					// 펫 레벨
    [XmlAttributeAttribute("PetMaxExp")] 
    public int 							PetMaxExp;				// 펫 경험치 MAX
    [XmlAttributeAttribute("PetPlayCount")] 
    public int 							PetPlayCount;			// 펫 플레이 회수
    [XmlAttributeAttribute("PetExp")] 
    public int 							PetExp;					// 펫 경험치
    [XmlAttributeAttribute("PetUpgradePrice")] 
    public int 							PetUpgradePrice;			// 펫 응석 받아주기 가격
    [XmlAttributeAttribute("MovementType")] 
    public int                          MovementType;		    // 좌우 이동 타입
    /// <summary>
    /// MagExerRate and MagConTime are floats but LaunchCheckFrequency and LaunchExerRate are ints,
    /// so launch values written with a decimal point fail to parse.
    /// </summary>
    [XmlAttributeAttribute("MagExerRate")] 
    public float                        MagExerRate;		    // 점수 변제 비율
    [XmlAttributeAttribute("MagConTime")] 
    public float                        MagConTime;		    // 오브 점수 변제 시간
    [XmlAttributeAttribute("ItemConTime")] 
    public float                        ItemConTime;		    // 아이템 점수 변제 시간
    [XmlAttributeAttribute("LaunchCheckFrequency")] 
    public int                          LaunchCheckFrequency;	// 마그네틱 바 Launch 시 변제 시간
    [XmlAttributeAttribute("LaunchExerRate")] 
    public int                          LaunchExerRate;			// 마그네틱 바 Launch 시 변제 비율














    /// <summary>
    /// CheckFrequency, CheckCooldown and ExerRate are the (a), (d) and (r) inputs named in their
    /// comments. They arrive as whole integers, so this class keeps no fractional part for any of
    /// them.
    /// </summary>
    [XmlAttributeAttribute("CheckFrequency")] 
    public int                          CheckFrequency;			    // 마그네틱 바 변제 주기              - 수식에서 (a) 값    
    [XmlAttributeAttribute("CheckCooldown")] 
    public int                          CheckCooldown;			    // 마그네틱 바 변제 쿨다운            - 수식에서 (d) 값    
    [XmlAttributeAttribute("ExerRate")] 
    public int                          ExerRate;					// 마그네틱 바 변제 비율              - 수식에서 (r) 값    


    [XmlAttributeAttribute("IsSuperPet")] 
    public int                          IsSuperPet;                 // 슈퍼 펫 뜨기.
    [XmlAttributeAttribute("BestScore")]    
    public int 							BestScore;					// 유저 기록 점수
    /// <summary>
    /// BestScoreClassIndex is a field of its own, so the class tied to the best score can differ
    /// from the current ClassIndex in the same element.
    /// </summary>
    [XmlAttributeAttribute("BestScoreClassIndex")] 
    public string                       BestScoreClassIndex;		// 최고 기록 점수 클래스 인덱스
    [XmlAttributeAttribute("BestDistance")]    
    public int 							BestDistance;				// 유저 기록 거리
    [XmlAttributeAttribute("BestComboCount")]     
    public int 							BestComboCount;				// 유저 기록 콤보
    [XmlAttributeAttribute("PlayCount")]    
    public int 							PlayCount;					// 플레이 회수
    [XmlAttributeAttribute("IntimateRate")]
    public int                          IntimateRate;				// 친밀도 %
    /// <summary>
    /// ElapsedTime holds a whole number of days as an int, so a partial day has no representation
    /// here.
    /// </summary>
    [XmlAttributeAttribute("ElapsedTime")]
    public int                          ElapsedTime;				// 마지막 로그인으로 부터 지난 시간(하루 단위)
    [XmlAttributeAttribute("MessageCount")]
    public int                          MessageCount;				// 메시지 회수
    [XmlAttributeAttribute("DidTutorial")]
    public int                          DidTutorial;				// 튜토리얼 진행 여부
    [XmlAttributeAttribute("AttandanceCount")]
    public int                          AttandanceCount;				// 출석 회수
    [XmlAttributeAttribute("PlayCountRefreshTime")]
    public int                          PlayCountRefreshTime;		// 플레이 카운트 초기화 시간
    [XmlAttributeAttribute("TotalInviteCount")]
    public int                          TotalInviteCount;		    // 유저 초대 회수

    /// <summary>
    /// Helper slots 1 and 2 each have their own copy of these fields, told apart only by the 1 or 2
    /// suffix in field and attribute names. Nothing in the class groups a slot into one object.
    /// </summary>
    [XmlAttributeAttribute("HelperIndex1")] 
    public string 							HelperIndex1;					// 헬퍼 아이디
    [XmlAttributeAttribute("HelperLevel1")] 
    public int 								HelperLevel1;					// 헬퍼 레벨
    [XmlAttributeAttribute("HelperMaxLevel1")] 
    public int 								HelperMaxLevel1;				// 헬퍼 MAX 레벨
    [XmlAttributeAttribute("HelperUpgradePriceType1")]
    public int                              HelperUpgradePriceType1;        // 헬퍼 가격 타입
    [XmlAttributeAttribute("HelperUpgradePrice1")] 
    public int 								HelperUpgradePrice1;			// 헬퍼 업그레이드 가격
    [XmlAttributeAttribute("HelperAttackCount1")] 
    public int                              HelperAttackCount1;			    // 헬퍼 회수
    [XmlAttributeAttribute("HelperAttackRange1")] 
    public int                              HelperAttackRange1;	            // 헬퍼 범위
    [XmlAttributeAttribute("HelperCooltime1")] 
    public int                              HelperCooltime1;	            // 헬퍼 쿨타임
    [XmlAttributeAttribute("HelperNextAttackCount1")] 
    public int 							    HelperNextAttackCount1;		    // 헬퍼 응석 회수
    [XmlAttributeAttribute("HelperNextAttackRange1")] 
    public int 							    HelperNextAttackRange1;		    // 헬퍼 응석 범위
    [XmlAttributeAttribute("HelperNextCooltime1")] 
    public int 							    HelperNextCooltime1;		    // 헬퍼 응석 쿨타임
    /// <summary>
    /// HelperEnterAttackTime1 is a float, while the count, range and cooltime fields of the same
    /// slot are ints.
    /// </summary>
    [XmlAttributeAttribute("HelperEnterAttackTime1")] 
    public float						    HelperEnterAttackTime1;		    // 헬퍼 등장 시간
    [XmlAttributeAttribute("HelperAddScore1")] 
    public int							    HelperAddScore1;			    // 헬퍼 추가 획득 점수

    [XmlAttributeAttribute("HelperIndex2")]
    public string 							HelperIndex2;					// 헬퍼 아이디
    [XmlAttributeAttribute("HelperLevel2")]
    public int 								HelperLevel2;					// 헬퍼 레벨
    [XmlAttributeAttribute("HelperMaxLevel2")]
    public int 								HelperMaxLevel2;				// 헬퍼 MAX 레벨
    [XmlAttributeAttribute("HelperUpgradePriceType2")]
    public int                              HelperUpgradePriceType2;        // 헬퍼 가격 타입
    [XmlAttributeAttribute("HelperUpgradePrice2")]
    public int 								HelperUpgradePrice2;			// 헬퍼 업그레이드 가격
    [XmlAttributeAttribute("HelperAttackCount2")]
    public int                              HelperAttackCount2;			    // 헬퍼 회수
    [XmlAttributeAttribute("HelperAttackRange2")]
    public int                              HelperAttackRange2;	            // 헬퍼 범위
    [XmlAttributeAttribute("HelperCooltime2")]
    public int                              HelperCooltime2;	            // 헬퍼 쿨타임
    [XmlAttributeAttribute("HelperNextAttackCount2")]
    public int 							    HelperNextAttackCount2;		    // 헬퍼 응석 회수
    [XmlAttributeAttribute("HelperNextAttackRange2")]
    public int 							    HelperNextAttackRange2;		    // 헬퍼 응석 범위
    [XmlAttributeAttribute("HelperNextCooltime2")]
    public int 							    HelperNextCooltime2;		    // 헬퍼 응석 쿨타임
    /// <summary>
    /// HelperAttackCooltime1 and HelperAttackSpeed1 are declared among the slot 2 fields.
    /// Attributes are matched by name, so this placement does not change which values they receive.
    /// </summary>
    [XmlAttributeAttribute("HelperAttackCooltime1")]
    public float							HelperAttackCooltime1;		    // 헬퍼 공격대기시간
    [XmlAttributeAttribute("HelperAttackCooltime2")]
    public float							HelperAttackCooltime2;		    // 헬퍼 공격대기시간
    [XmlAttributeAttribute("HelperAttackSpeed1")]
    public int                              HelperAttackSpeed1;			    // 헬퍼 속도
    [XmlAttributeAttribute("HelperAttackSpeed2")]
    public int                              HelperAttackSpeed2;			    // 헬퍼 속도
    [XmlAttributeAttribute("HelperEnterAttackTime2")] 
    public float						    HelperEnterAttackTime2;		    // 헬퍼 등장 시간
    [XmlAttributeAttribute("HelperAddScore2")] 
    public int							    HelperAddScore2;			    // 헬퍼 추가 획득 점수





    #endregion

}

/// <summary>
/// Pairs a user id with an int flag. With no XmlRoot, its element name is the class name,
/// PlayCountPermInfo.
/// </summary>
public class PlayCountPermInfo

{
    [XmlAttributeAttribute("Uid")] 
    public string                       Uid;						// 유저 ID
    [XmlAttributeAttribute("IsPlayCountPerm")]
    public int 						    IsPlayCountPerm;
}
/// <summary>
/// PlayCountGacha and PlayCountGachaData declare the same five attributes with the same names and
/// types. The same attribute set can fill either class, but each serializer expects its own class
/// name as the element name.
/// </summary>
public class PlayCountGacha
{
    /// <summary>
    /// ItemType is an int code, and Gold, Ruby, ConsumeIndex and Amount sit beside it. The class
    /// does not enforce which of them apply for a given ItemType, and absent ones read as 0 or
    /// null.
    /// </summary>
    [XmlAttributeAttribute("ItemType")]
    public int ItemType;
    [XmlAttributeAttribute("Gold")] 	
    public int                          Gold;
    [XmlAttributeAttribute("Ruby")]
    public int 							Ruby;
    [XmlAttributeAttribute("ConsumeIndex")]
    public string 						ConsumeIndex;
    [XmlAttributeAttribute("Amount")]
    public int 							Amount;
}

public class PlayCountGachaData
{
    [XmlAttributeAttribute("ItemType")]
    public int ItemType;
    [XmlAttributeAttribute("Gold")] 	
    public int                          Gold;
    [XmlAttributeAttribute("Ruby")]
    public int 							Ruby;
    [XmlAttributeAttribute("ConsumeIndex")]
    public string 						ConsumeIndex;
    [XmlAttributeAttribute("Amount")]
    public int 							Amount;
}

/// <summary>
/// Both tip fields come from attributes, and XML attribute-value normalization turns literal
/// newlines into spaces on read. A line break in a tip must therefore be written as a character
/// reference in the XML.
/// </summary>
public class TipHelperCommonData
{
    [XmlAttributeAttribute("TipTitle")]
    public string TipTitle;
    [XmlAttributeAttribute("TipContent")]
    public string TipContent;
}

/// <summary>
/// Status codes here are ints, but block dates are strings. The dates are neither validated nor
/// parsed when the element is read and must be parsed separately before any date arithmetic.
/// </summary>
public class UserCheck
{
    [XmlAttributeAttribute("Uid")]
    public string Uid;
    [XmlAttributeAttribute("Status")]
    public int Status;
    [XmlAttributeAttribute("BlockStatus")]
    public int BlockStatus;
    [XmlAttributeAttribute("BlockWhy")]
    public string BlockWhy;
    [XmlAttributeAttribute("BlockStartDate")]
    public string BlockStartDate;
    [XmlAttributeAttribute("BlockEndDate")]
    public string BlockEndDate;
    [XmlAttributeAttribute("BlockDayCount")] 	
    public int                          BlockDayCount;
    /// <summary>
    /// WithdrawalStatus and BlockStatus are separate ints, read independently of Status and of each
    /// other.
    /// </summary>
    [XmlAttributeAttribute("WithdrawalStatus")]
    public int                          WithdrawalStatus;
}

/// <summary>
/// MyClassInfo, MyHelperInfo and MyConsumeInfo each describe one entry by a string index plus a
/// level or amount. IsSelect is a per-entry int, so nothing here keeps only one entry selected
/// across a list of them.
/// </summary>
public class MyClassInfo
{
	[XmlAttributeAttribute("ClassIndex")] 	
	public string                       ClassIndex;
	[XmlAttributeAttribute("ClassLevel")]
	public int 						    ClassLevel;
	[XmlAttributeAttribute("IsSelect")]
	public int 						    IsSelect;
}

public class MyHelperInfo
{
	[XmlAttributeAttribute("HelperIndex")] 	
	public string                       HelperIndex;
	[XmlAttributeAttribute("HelperLevel")]
	public int 						    HelperLevel;
	[XmlAttributeAttribute("IsSelect")]
	public int 						    IsSelect;
}

/// <summary>
/// Holds a count instead of a level and has no IsSelect attribute.
/// </summary>
public class MyWeaponInfo
{
	[XmlAttributeAttribute("WeaponIndex")] 	
	public string                       WeaponIndex;
	[XmlAttributeAttribute("WeaponCount")]
	public int 						    WeaponCount;
}

/// <summary>
/// Holds separate targets for score, distance and kills beside ConditionType. The class does not
/// tie a target to a type, so a target whose attribute is absent simply reads as 0.
/// </summary>
public class MyDailyMission
{
	[XmlAttributeAttribute("MissionIndex")] 	
	public string                       MissionIndex;
	[XmlAttributeAttribute("ConditionIndex")]
	public string 						ConditionIndex;
	[XmlAttributeAttribute("ConditionType")]
	public int 							ConditionType;
	[XmlAttributeAttribute("TargetScore")] 	
	public int                          TargetScore;
	[XmlAttributeAttribute("TargetDistance")]
	public int 						    TargetDistance;
	[XmlAttributeAttribute("TargetKill")]
	public int 							TargetKill;
	[XmlAttributeAttribute("ConditionDesc")] 	
	public string                       ConditionDesc;
	[XmlAttributeAttribute("RewardType")]
	public int 						    RewardType;
	/// <summary>
	/// RewardGold and RewardRuby are strings, unlike the int Gold and Ruby in UserInfo and
	/// PlayCountGacha. They arrive as raw text and need an int parse before use as amounts, and an
	/// empty attribute reads as an empty string, not 0.
	/// </summary>
	[XmlAttributeAttribute("RewardGold")]
	public string 						RewardGold;
	[XmlAttributeAttribute("RewardRuby")]
	public string 						RewardRuby;
	[XmlAttributeAttribute("ConsumeIndex")]
	public string						ConsumeIndex;
}

public class MyConsumeInfo
{
	[XmlAttributeAttribute("ConsumeIndex")]
	public string 						ConsumeIndex;
	[XmlAttributeAttribute("Amount")]
	public int 							Amount;
}

/// <summary>
/// Maps one attribute spelled in lowercase, "retry". XML attribute names are case-sensitive, so an
/// element carrying Retry="1" leaves the field at 0.
/// </summary>
public class Retry
{
	[XmlAttributeAttribute("retry")]
	public int retry;
}

/// <summary>
/// Keyed by ClassIndex, with name, comment and two texture strings, plus four stat ints and
/// NeedGoldForUpgrade. That attribute name differs from ClassUpgradePrice in UserInfo, so the two
/// never fill from the same attribute.
/// </summary>
public class ClassItemInfo
{
	[XmlAttributeAttribute("ClassIndex")] 	
	public string                      	ClassIndex;					
	[XmlAttributeAttribute("ClassName")] 	
	public string                      	ClassName;					
	[XmlAttributeAttribute("ClassComment")] 	
	public string                      	ClassComment;					
	[XmlAttributeAttribute("Texture1")] 	
	public string                      	Texture1;					
	[XmlAttributeAttribute("Texture2")] 	
	public string                      	Texture2;
	[XmlAttributeAttribute("AttackRadius")] 	
	public int                      	AttackRadius;					
	[XmlAttributeAttribute("AttackSpeed")] 	
	public int                      	AttackSpeed;					
	[XmlAttributeAttribute("AddGoldRate")] 	
	public int                      	AddGoldRate;					
	[XmlAttributeAttribute("AddScoreRate")] 	
	public int                      	AddScoreRate;
	[XmlAttributeAttribute("NeedGoldForUpgrade")] 	
	public int                      	NeedGoldForUpgrade;

}

/// <summary>
/// WeaponItemInfo and PetItemInfo use ClassItemInfo's five string attributes with the index, name
/// and comment prefixes changed, and carry no numeric fields.
/// </summary>
public class WeaponItemInfo
{
	[XmlAttributeAttribute("WeaponIndex")] 	
	public string                      	WeaponIndex;					
	[XmlAttributeAttribute("WeaponName")] 	
	public string                      	WeaponName;					
	[XmlAttributeAttribute("WeaponComment")] 	
	public string                      	WeaponComment;						
	[XmlAttributeAttribute("Texture1")] 	
	public string                      	Texture1;				
	[XmlAttributeAttribute("Texture2")] 	
	public string                      	Texture2;
}

public class PetItemInfo
{
	[XmlAttributeAttribute("PetIndex")] 	
	public string                      	PetIndex;					
	[XmlAttributeAttribute("PetName")] 	
	public string                      	PetName;					
	[XmlAttributeAttribute("PetComment")] 	
	public string                      	PetComment;						
	[XmlAttributeAttribute("Texture1")] 	
	public string                      	Texture1;				
	[XmlAttributeAttribute("Texture2")] 	
	public string                      	Texture2;
}
