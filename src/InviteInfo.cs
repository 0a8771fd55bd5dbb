/*
 * A user id with its CanInvite value, read as an int.
 */
using System.Xml.Serialization;

public class InviteInfo
{
	[XmlAttributeAttribute("Uid")]
	public string Uid;

	[XmlAttributeAttribute("CanInvite")]
	public int CanInvite;
}
