/// <summary>
/// Two modes, Linear and Beizer; an unset field holds Linear, value 0.
/// </summary>
public enum MagnetMode
{
	Linear,
	Beizer,
};
