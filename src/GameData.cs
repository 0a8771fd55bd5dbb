/*
 * Run speeds read from XML: normal, its maximum and fury; IsSupporter is kept as an int.
 */
using System.Xml.Serialization;

public class GameData
{
	[XmlAttributeAttribute("NormalSpeed")]
	public float NormalSpeed;

	[XmlAttributeAttribute("NormalMaxSpeed")]
	public float NormalMaxSpeed;

	[XmlAttributeAttribute("FuryTimeSpeed")]
	public float FuryTimeSpeed;

	[XmlAttributeAttribute("IsSupporter")]
	public int IsSupporter;
}
