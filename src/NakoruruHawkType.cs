/// <summary>
/// The bust delay is (int)type * 0.3.
/// </summary>
public enum NakoruruHawkType
{
	First,
	Second,
	Third,
};
