public enum GridListStyle
{
	Rank,
	Invite,
	Message,
	NotRefreshMessage,
	Last
};
