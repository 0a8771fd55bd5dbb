/*
 * Root of a notice reply with status codes and notices; either array stays null when its wrapper
 * is absent.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("NoticeInfoCollection")]
public class NoticeInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("NoticeInfos"), XmlArrayItem("NoticeInfo", typeof(NoticeInfo))]
	public NoticeInfo[] NoticeInfo { get; set; }
}
