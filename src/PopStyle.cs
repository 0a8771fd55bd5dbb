/// <summary>
/// The number indexes GlobalText.GetTitleText and GetSpriteName, and Ruby is sent as DType.
/// </summary>
public enum PopStyle
{
	Gold		= 1,
	Ruby		= 2,
	PlayCount	= 4,
	Character	= 5,
	Weapon		= 6,
	Pet			= 7,
	GameItem	= 8,
	Helper1		= 9,
	Helper2		= 10,
	Last
};
