/// <summary>
/// Names trap actions; NORMAL aliases SHOW at 0, so POP is 1.
/// </summary>
public enum TrapActionType
{
	SHOW,
	NORMAL = SHOW,
	POP
};
