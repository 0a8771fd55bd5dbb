/*
 * Root of a reward item reply. Status codes and RewardItemInfo entries each sit under their own
 * wrapper, and an absent wrapper leaves its array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("RewardItemCollection")]
public class RewardItemCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("RewardItemInfos"), XmlArrayItem("RewardItemInfo", typeof(RewardItemInfo))]
	public RewardItemInfo[] RewardItemInfo { get; set; }
}
