/*
 * Root of a ranking reply holding status codes, rank rows and reward rows. The RewardInfos wrapper
 * holds RewardItemInfo elements, mapped to the RewardInfo property.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("RankInfoCollection")]
public class RankInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("RankInfos"), XmlArrayItem("RankInfo", typeof(RankInfo))]
	public RankInfo[] RankInfo { get; set; }

	[XmlArray("RewardInfos"), XmlArrayItem("RewardItemInfo", typeof(RewardItemInfo))]
	public RewardItemInfo[] RewardInfo { get; set; }
}
