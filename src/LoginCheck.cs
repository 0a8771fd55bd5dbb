/*
 * Holds one login reply read from XML attributes. Each count and flag is an int, and any attribute
 * the reply leaves out stays 0 or null.
 */
using System.Xml.Serialization;

public class LoginCheck
{
	[XmlAttributeAttribute("AuthToken")]
	public string AuthToken;

	[XmlAttributeAttribute("IsPastPlayCount")]
	public int IsPastPlayCount;

	[XmlAttributeAttribute("LoginCount")]
	public int LoginCount;

	[XmlAttributeAttribute("DailyLoginCount")]
	public int DailyLoginCount;

	[XmlAttributeAttribute("DidReview")]
	public int DidReview;

	[XmlAttributeAttribute("DidReward")]
	public int DidReward;
}
