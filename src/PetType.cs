/// <summary>
/// Two pet types; Normal is 0, so an unset field reads Normal.
/// </summary>
public enum PetType
{
	Normal,
	Super,
};
