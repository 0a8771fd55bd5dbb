/*
 * One event's reward: its type, the invite count, gold and ruby amounts, and the consume, weapon
 * and class indexes, those three kept as strings.
 */
using System.Xml.Serialization;

public class EventData
{
	[XmlAttributeAttribute("RewardType")]
	public int RewardType;

	[XmlAttributeAttribute("InviteCount")]
	public int InviteCount;

	[XmlAttributeAttribute("RewardGold")]
	public int RewardGold;

	[XmlAttributeAttribute("RewardRuby")]
	public int RewardRuby;

	[XmlAttributeAttribute("ConsumeIndex")]
	public string ConsumeIndex;

	[XmlAttributeAttribute("WeaponIndex")]
	public string WeaponIndex;

	[XmlAttributeAttribute("ClassIndex")]
	public string ClassIndex;
}
