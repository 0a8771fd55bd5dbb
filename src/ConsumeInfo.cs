/*
 * Gold and ruby amounts read from a consumable's XML attributes.
 */
using System.Xml.Serialization;

public class ConsumeInfo
{
	[XmlAttributeAttribute("Gold")]
	public int Gold;

	[XmlAttributeAttribute("Ruby")]
	public int Ruby;
}
