/// <summary>
/// An object that PoolManager hands out; RemoveObject gives it back.
/// </summary>
public interface IPool
{
	void RemoveObject();
}
