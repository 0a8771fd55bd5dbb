/*
 * Root of a PlayCountPermInfo reply. Status codes and entries each sit in their own wrapper
 * element, and a missing wrapper leaves that array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("PlayCountPermInfoCollection")]
public class PlayCountPermInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("PlayCountPermInfos"), XmlArrayItem("PlayCountPermInfo", typeof(PlayCountPermInfo))]
	public PlayCountPermInfo[] PlayCountPermInfo { get; set; }
}
