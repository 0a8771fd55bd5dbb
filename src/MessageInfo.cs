/*
 * Maps one message's XML attributes to fields; an attribute the reply omits leaves 0 or null.
 */
using System.Xml.Serialization;

public class MessageInfo
{
	[XmlAttributeAttribute("Idx")]
	public int Idx;

	[XmlAttributeAttribute("Uid")]
	public string Uid;

	[XmlAttributeAttribute("IsElapsedTime")]
	public int IsElapsedTime;

	[XmlAttributeAttribute("IsPlayCountPerm")]
	public int IsPlayCountPerm;
}
