/// <summary>
/// Sent to the server as DType.
/// </summary>
public enum DeviceType
{
	Android	= 1,
	IOS		= 2
};
