/// <summary>
/// LobbyWindow.Show on Last hides the home, shop and rank windows.
/// </summary>
public enum LobbyTab
{
	Inven,
	Shop,
	Last
};
