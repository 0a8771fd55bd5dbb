/*
 * Maps one reward's XML attributes: the index is a string, and the type and amounts are ints.
 */
using System.Xml.Serialization;

public class RewardItemInfo
{
	[XmlAttributeAttribute("RewardIndex")]
	public string RewardIndex;

	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("RewardScore")]
	public int RewardScore;

	/// <summary>
	/// Min, Max and RandomMax are plain ints; an omitted one reads 0.
	/// </summary>
	[XmlAttributeAttribute("Min")]
	public int Min;

	[XmlAttributeAttribute("Max")]
	public int Max;

	[XmlAttributeAttribute("RandomMax")]
	public int RandomMax;
}
