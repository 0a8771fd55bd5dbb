/*
 * Game tables reply under the GameDataCollection root: result codes, then speed rows, stage rows,
 * combo bonuses, event rewards, play-count gacha settings and common helper tips, each list read
 * from its XmlArray wrapper and item element.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("GameDataCollection")]
public class GameDataCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("GameDatas"), XmlArrayItem("GameData", typeof(GameData))]
	public GameData[] GameData { get; set; }

	[XmlArray("StageDatas"), XmlArrayItem("StageData", typeof(StageData))]
	public StageData[] StageData { get; set; }

	[XmlArray("ComboBonusDatas"), XmlArrayItem("ComboBonusData", typeof(ComboBonusData))]
	public ComboBonusData[] ComboBonusData { get; set; }

	[XmlArray("EventDatas"), XmlArrayItem("EventData", typeof(EventData))]
	public EventData[] EventData { get; set; }

	/// <summary>
	/// A single element, not an array, read beside the list of PlayCountGachaData rows.
	/// </summary>
	[XmlElement("PlayCountGachaBasic")]
	public PlayCountGachaBasic PlayCountGachaBasic { get; set; }

	[XmlArray("PlayCountGachaDatas"), XmlArrayItem("PlayCountGachaData", typeof(PlayCountGachaData))]
	public PlayCountGachaData[] PlayCountGachaData { get; set; }

	[XmlArray("TipHelperCommonDatas"), XmlArrayItem("TipHelperCommonData", typeof(TipHelperCommonData))]
	public TipHelperCommonData[] TipHelperCommonData { get; set; }
}
