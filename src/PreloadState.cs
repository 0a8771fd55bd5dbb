/// <summary>
/// Three states with Idle first, so an unset field reads Idle.
/// </summary>
public enum PreloadState
{
	Idle,
	Loading,
	Complete
};
