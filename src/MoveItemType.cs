/// <summary>
/// Two move types; EscapePingPong is 0, so an unset field reads it.
/// </summary>
public enum MoveItemType
{
	EscapePingPong,
	ChasePlayer,
};
