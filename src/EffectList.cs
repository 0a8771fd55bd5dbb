/// <summary>
/// EffectManager maps its particles in this order from Attack.
/// </summary>
public enum EffectList
{
	Attack,
	Die,
	Heal,
};
