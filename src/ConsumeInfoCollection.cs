/*
 * Consumables reply: result codes, ConsumeInfo rows of gold and ruby, the account's own
 * consumables, and rewards.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("ConsumeInfoCollection")]
public class ConsumeInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("ConsumeInfos"), XmlArrayItem("ConsumeInfo", typeof(ConsumeInfo))]
	public ConsumeInfo[] ConsumeInfo { get; set; }

	[XmlArray("MyConsumeInfos"), XmlArrayItem("MyConsumeInfo", typeof(MyConsumeInfo))]
	public MyConsumeInfo[] MyConsumeInfo { get; set; }

	/// <summary>
	/// Reward entries reuse MyConsumeInfo, so a reward holds the same fields as an owned
	/// consumable.
	/// </summary>
	[XmlArray("RewardInfos"), XmlArrayItem("RewardInfo", typeof(MyConsumeInfo))]
	public MyConsumeInfo[] RewardInfo { get; set; }
}
