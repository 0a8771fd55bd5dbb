/*
 * Root of a service URL reply. Status codes and ServiceUrl entries each sit in a wrapper, and an
 * absent wrapper leaves its array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("ServiceUrlCollection")]
public class ServiceUrlCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("ServiceUrls"), XmlArrayItem("ServiceUrl", typeof(ServiceUrl))]
	public ServiceUrl[] ServiceUrl { get; set; }
}
