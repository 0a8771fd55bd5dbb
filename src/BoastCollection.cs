/*
 * A reply read from the BoastCollection XML root: the result status codes, then the intimate rate
 * entries.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("BoastCollection")]
public class BoastCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("IntimateRateInfos"), XmlArrayItem("IntimateRateInfo", typeof(IntimateRateInfo))]
	public IntimateRateInfo[] IntimateRateInfo { get; set; }
}
