/*
 * An exchange row of gold, ruby and play count values.
 */
using System.Xml.Serialization;

public class ExchangeInfo
{
	[XmlAttributeAttribute("Gold")]
	public int Gold;

	[XmlAttributeAttribute("Ruby")]
	public int Ruby;

	[XmlAttributeAttribute("PlayCount")]
	public int PlayCount;
}
