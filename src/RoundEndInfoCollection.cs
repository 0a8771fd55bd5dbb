/*
 * Root of a round-end reply holding status codes, RoundEndInfo entries and MyConsumeInfo entries,
 * each in its own wrapper. An absent wrapper leaves its array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("RoundEndInfoCollection")]
public class RoundEndInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("RoundEndInfos"), XmlArrayItem("RoundEndInfo", typeof(RoundEndInfo))]
	public RoundEndInfo[] RoundEndInfo { get; set; }

	[XmlArray("MyConsumeInfos"), XmlArrayItem("MyConsumeInfo", typeof(MyConsumeInfo))]
	public MyConsumeInfo[] MyConsumeInfo { get; set; }
}
