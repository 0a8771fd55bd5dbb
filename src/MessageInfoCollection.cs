/*
 * Root of a message reply. The XmlArray and XmlArrayItem attributes name each wrapper element and
 * its items, and a property stays null when its wrapper element is absent from the reply.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("MessageInfoCollection")]
public class MessageInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("MessageInfos"), XmlArrayItem("MessageInfo", typeof(MessageInfo))]
	public MessageInfo[] MessageInfo { get; set; }

	[XmlArray("IntimateRateInfos"), XmlArrayItem("IntimateRateInfo", typeof(IntimateRateInfo))]
	public IntimateRateInfo[] IntimateRateInfo { get; set; }
}
