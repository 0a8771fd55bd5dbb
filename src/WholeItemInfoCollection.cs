/*
 * Maps the server's whole-item XML reply: the result codes under ResultStatus and the weapon item
 * records under WeaponItemInfos.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("WholeItemInfoCollection")]
public class WholeItemInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("WeaponItemInfos"), XmlArrayItem("WeaponItemInfo", typeof(WeaponItemInfo))]
	public WeaponItemInfo[] WeaponItemInfo { get; set; }
}
