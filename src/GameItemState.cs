/// <summary>
/// Playing items can be picked up; Remove sets Removed and hides the item.
/// </summary>
public enum GameItemState
{
	Playing,
	Removed,
};
