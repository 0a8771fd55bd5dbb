/// <summary>
/// ComboBonus values when ComboType is 1; indexes CutScene.bonusItem.
/// </summary>
public enum CutSceneIcon
{
	Dash,
	Hide,
	IncreaseRange,
	Skill,
};
