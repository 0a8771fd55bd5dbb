/// <summary>
/// Kinds of kill bonus: single, double, triple or perfect.
/// </summary>
public enum BonusType
{
	Single,
	Double,
	Triple,
	Perfect,
};
