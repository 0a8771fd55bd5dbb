/// <summary>
/// BGManager.ChangeBG shows the normal or the fury background by this value.
/// </summary>
public enum BGType
{
	BG_NORMAL,
	BG_FURY,
};
