/// <summary>
/// The game's own label for the run's numbers (distance, score, combo, rival distance).
/// </summary>
public class UILabelCustom : UILabel
{
}
