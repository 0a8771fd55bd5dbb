/// <summary>
/// Top selects card_N_1, Bottom card_N_2.
/// </summary>
public enum GenjuyuroSkillCardType
{
	Top,
	Bottom,
};
