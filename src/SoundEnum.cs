/// <summary>
/// Numbers the sound effects in declaration order and adds helper aliases, then lists the tutorial
/// behaviour types and the tutorial IDs.
/// </summary>
public enum SoundType
{
	/// <summary>
	/// Values count up from 0 with no gaps; the trailing numbers mark every tenth entry, and Last
	/// is 79.
	/// </summary>
	GameOverMan,				//0
	GameOverWoman,
	TreasureBox,
	OrbGet,
	Dash,
	Start,
	GoodHit,
	PerfectHit,
	DoubleKill,
	TripleKill,
	Fury,						//10
	AttackSwing,
	HaoSkill,
	Ready,
	Go,
	Jump,
	Warning,
	ClickHammer,
	BuyItem,
	hitCombo01,
	hitCombo02,					//20
	hitCombo03,
	hitCombo04,
	hitCombo05,
	hitCombo06,
	HitByEnemy,
	ArrowSend,
	Congratulation,
	ButtonClick,
	AttackRangeUp,
	HitNormal,					//30
	HaoDeath,
	NakoDeath,
	Jump2,
	ItemGet,
	LevelupClick,
	FootStep,
	FireBlaze,
	PetHit,
	SpecialSwing,
	SpecialHit,					//40
	tunaSwing,
	tunaHit,
	chickenSwing,
	chickenHit,
	ClickOK,
	CloseWindow,
	OpenWindow,
	ClickChicken,
	ClickTuna,
	hitCombo07,					//50
	hitCombo08,
	hitCombo09,
	hitCombo10,
	hitCombo11,
	hitCombo12,
	hitCombo13,
	hitCombo14,
	hitCombo15,
	hitCombo16,
	hitCombo17,					//60
	hitCombo18,
	hitCombo19,
	CharSelectSound,
	ItemGetInvisible,
	ChangeCharacter,
	Helper1_Enter,
	Helper1_Attack,
	Helper1_Hit,
	Helper1_Summon,
	Helper2_Enter,				//70
	Helper2_Attack,
	Helper2_Hit,
	Helper2_Summon,
	HelperSelectSound,
	Skill_AttackMai1,
	Skill_AttackMai1Hit,
	Skill_AttackMai2,
	Skill_AttackMai2Hit,
	/// <summary>
	/// The aliases below are declared after Last, so Last stays 79. For example, Helper_Enter_01
	/// equals Helper1_Enter at 66.
	/// </summary>
	Last,						//79
	// MoveHelper's names of the first helper's sounds; helper 2's are 4 further on.
	Helper_Enter_01		= Helper1_Enter,
	Helper_Attack_01	= Helper1_Attack,
	Helper_Hit_01		= Helper1_Hit,
	Helper_Summon_01	= Helper1_Summon
}

public enum TutorialBehaviourType
{
	Attack,
	Jump,
	FuryFull,
	InputRelease,
	InputLock,
	TutorialEnd,
	NormalEnd
}

public enum TutorialID
{
	TUT_01,
	TUT_02,
	TUT_03,
	TUT_04,
	TUT_05,
	TUT_06,
	TUT_07,
	TUT_08,
	TUT_09,
	TUT_10,
	TUT_11,
	TUT_12,
	TUT_13,
	TUT_14,
	TUT_15,
	TUT_16,
	TUT_17,
	TUT_18,
	TUT_19,
	TUT_20,
	TUT_21,
	/// <summary>
	/// Last equals 21, the number of tutorial IDs before it.
	/// </summary>
	Last
}
