/// <summary>
/// Indexes ItemManager's orb blocks and moveItems.
/// </summary>
public enum OrbType
{
	Orb1,
	Orb2,
	Orb3,
	Orb4,
};
