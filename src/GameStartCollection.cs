/*
 * Run start reply read from the GameStartCollection XML root: the result status codes, then the
 * GameStart entries.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("GameStartCollection")]
public class GameStartCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("GameStarts"), XmlArrayItem("GameStart", typeof(GameStart))]
	public GameStart[] GameStart { get; set; }
}
