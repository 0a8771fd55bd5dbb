/// <summary>
/// Item kinds; GameItemLogic starts a power-up only for Dash through AutoAttack.
/// </summary>
public enum ItemType
{
	Orb,
	PetScore,
	Present,
	Random,
	Dash,
	IncreaseRange,
	DoubleScore,
	Hide,
	Skill,
	Magnet,
	AutoAttack,
};
