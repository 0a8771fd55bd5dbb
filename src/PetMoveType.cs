/// <summary>
/// Two move types; Flying is 0, so an unset field reads Flying.
/// </summary>
public enum PetMoveType
{
	Flying,
	Ground,
};
