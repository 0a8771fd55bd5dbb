/*
 * Reply read from its XML root: the result status codes, then the IntimateReward entries.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("IntimateRewardCollection")]
public class IntimateRewardCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("IntimateRewards"), XmlArrayItem("IntimateReward", typeof(IntimateReward))]
	public IntimateReward[] IntimateReward { get; set; }
}
