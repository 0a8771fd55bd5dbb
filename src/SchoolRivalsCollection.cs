/*
 * Root of a school reply that mixes one BasicInfo element, mapped by XmlElement to a single
 * object, with three wrapped arrays. Any part absent from the reply leaves its property null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("SchoolRivalsCollection")]
public class SchoolRivalsCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlElement("BasicInfo")]
	public SchoolBasicInfo BasicInfo { get; set; }

	[XmlArray("RecommendFriends"), XmlArrayItem("RecommendFriend", typeof(RecommendFriend))]
	public RecommendFriend[] RecommendFriend { get; set; }

	[XmlArray("SchoolRankInfos"), XmlArrayItem("SchoolRankInfo", typeof(SchoolRankInfo))]
	public SchoolRankInfo[] SchoolRankInfo { get; set; }
}
