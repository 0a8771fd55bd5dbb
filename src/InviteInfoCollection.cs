/*
 * Invite list reply: result codes, intimate rate entries, and one InviteInfo per user id telling
 * whether that user can be invited.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("InviteInfoCollection")]
public class InviteInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("IntimateRateInfos"), XmlArrayItem("IntimateRateInfo", typeof(IntimateRateInfo))]
	public IntimateRateInfo[] IntimateRateInfo { get; set; }

	[XmlArray("InviteInfos"), XmlArrayItem("InviteInfo", typeof(InviteInfo))]
	public InviteInfo[] InviteInfo { get; set; }
}
