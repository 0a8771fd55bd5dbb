/// <summary>
/// None is 0: the state before SetData.
/// </summary>
public enum HelperLifeState
{
	None,
	Idle,
	Summon,
	Enter,
	Stay,
	Leave,
};
