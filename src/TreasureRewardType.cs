/// <summary>
/// Reward values are set explicitly, not by order; Last is -1.
/// </summary>
public enum TreasureRewardType
{
	Score = 4,
	Gold = 1,
	Ruby  = 2,
	Last = -1
}
