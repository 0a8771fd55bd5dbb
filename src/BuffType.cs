/// <summary>
/// A buff kind enum that declares no values at all.
/// </summary>
public enum BuffType
{
};
