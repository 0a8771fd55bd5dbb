/*
 * Root of a popup reply that carries only its status codes under ResultStatus.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("PopupInfoCollection")]
public class PopupInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }
}
