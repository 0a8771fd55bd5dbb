/*
 * Root of a pay reply: status codes under ResultStatus and amounts under PayInfos, each null if
 * its wrapper is absent.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("PayInfoCollection")]
public class PayInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("PayInfos"), XmlArrayItem("PayInfo", typeof(PayInfo))]
	public PayInfo[] PayInfo { get; set; }
}
