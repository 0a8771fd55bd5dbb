using System;

/// <summary>
/// The fixed values of a game item: what kind of item it is.
/// </summary>
[Serializable]
public class GameItem
{
	public ItemType itemType;
}
