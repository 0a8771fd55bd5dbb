/// <summary>
/// List window styles; NotRefreshMessage redraws messages from the reply already held.
/// </summary>
public enum GridListStyle
{
	Invite,
	Rank,
	Message,
	NotRefreshMessage,
	Last
};
