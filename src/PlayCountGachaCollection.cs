/*
 * Root of a PlayCountGacha reply. The attributes name the wrapper and item elements, and a missing
 * wrapper leaves its array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("PlayCountGachaCollection")]
public class PlayCountGachaCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("PlayCountGachas"), XmlArrayItem("PlayCountGacha", typeof(PlayCountGacha))]
	public PlayCountGacha[] PlayCountGacha { get; set; }
}
