/*
 * Exchange reply read from its XML root: the result status codes, then the rows of gold, ruby and
 * play count.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("ExchangeInfoCollection")]
public class ExchangeInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("ExchangeInfos"), XmlArrayItem("ExchangeInfo", typeof(ExchangeInfo))]
	public ExchangeInfo[] ExchangeInfo { get; set; }
}
