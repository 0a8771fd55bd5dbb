/*
 * One combo count's bonus; when ComboType is 1, ComboBonus is a CutSceneIcon value.
 */
using System.Xml.Serialization;

public class ComboBonusData
{
	[XmlAttributeAttribute("Combo")]
	public int Combo;

	[XmlAttributeAttribute("ComboBonus")]
	public int ComboBonus;

	[XmlAttributeAttribute("ComboType")]
	public int ComboType;
}
