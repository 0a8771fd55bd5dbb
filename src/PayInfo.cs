/*
 * Holds the Gold and Ruby amounts, read as int XML attributes.
 */
using System.Xml.Serialization;

public class PayInfo
{
	[XmlAttributeAttribute("Gold")]
	public int Gold;

	[XmlAttributeAttribute("Ruby")]
	public int Ruby;
}
