/*
 * Maps the school summary's XML attributes: names and URLs are strings, and PopularRate and
 * PopularPoint are ints.
 */
using System.Xml.Serialization;

public class SchoolBasicInfo
{
	[XmlAttributeAttribute("SchoolName")]
	public string SchoolName;

	[XmlAttributeAttribute("NickName")]
	public string NickName;

	[XmlAttributeAttribute("PopularRate")]
	public int PopularRate;

	[XmlAttributeAttribute("PopularPoint")]
	public int PopularPoint;

	/// <summary>
	/// RankTime stays the raw string from the reply and is not parsed into a time.
	/// </summary>
	[XmlAttributeAttribute("RankTime")]
	public string RankTime;

	[XmlAttributeAttribute("GetGiftUrl")]
	public string GetGiftUrl;

	[XmlAttributeAttribute("RecommendFriendUrl")]
	public string RecommendFriendUrl;
}
