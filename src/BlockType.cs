/// <summary>
/// Map block kinds: a normal block or a safe one.
/// </summary>
public enum BlockType
{
	Normal,
	Safe,
};
