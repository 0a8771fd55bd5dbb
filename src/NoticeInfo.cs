/*
 * Maps one notice's XML attributes to fields; the text and links stay strings.
 */
using System.Xml.Serialization;

public class NoticeInfo
{
	[XmlAttributeAttribute("Idx")]
	public int Idx;

	[XmlAttributeAttribute("Title")]
	public string Title;

	[XmlAttributeAttribute("Content")]
	public string Content;

	/// <summary>
	/// IsImage, CanDisable and DisableDay are read as ints, so a value that is not an integer fails
	/// the whole deserialization.
	/// </summary>
	[XmlAttributeAttribute("IsImage")]
	public int IsImage;

	[XmlAttributeAttribute("ImgUrl")]
	public string ImgUrl;

	[XmlAttributeAttribute("TargetLink")]
	public string TargetLink;

	[XmlAttributeAttribute("CanDisable")]
	public int CanDisable;

	[XmlAttributeAttribute("DisableDay")]
	public int DisableDay;
}
