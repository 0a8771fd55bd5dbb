/// <summary>
/// Live is 0, so a field left unset reads Live.
/// </summary>
public enum MonsterState
{
	Live,
	Die,
};
