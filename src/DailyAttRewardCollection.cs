/*
 * Daily attendance reward reply; LobbyWindow opens the reward window only when ResultCode[0]
 * matches GlobalValue.ResultCode and DailyLoginCount is 1.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("DailyAttRewardCollection")]
public class DailyAttRewardCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("DailyAttRewards"), XmlArrayItem("DailyAttReward", typeof(DailyAttReward))]
	public DailyAttReward[] DailyAttReward { get; set; }
}
