/*
 * Root of the user reply holding status codes plus arrays of user info, daily missions, items,
 * classes and pets, each under its own wrapper element.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("UserInfoCollection")]
public class UserInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	/// <summary>
	/// MonsterLogic.Die reads UserInfo[0] for the orb drop rates, so this array must hold at least
	/// one entry whenever a monster dies.
	/// </summary>
	[XmlArray("UserInfos"), XmlArrayItem("UserInfo", typeof(UserInfo))]
	public UserInfo[] UserInfo { get; set; }

	[XmlArray("MyDailyMissions"), XmlArrayItem("MyDailyMission", typeof(MyDailyMission))]
	public MyDailyMission[] MyDailyMission { get; set; }

	/// <summary>
	/// The ItemInfos wrapper holds MyConsumeInfo elements, so the XML names differ from the
	/// ItemInfo property name, as they also do for ClassInfos and PetInfos.
	/// </summary>
	[XmlArray("ItemInfos"), XmlArrayItem("MyConsumeInfo", typeof(MyConsumeInfo))]
	public MyConsumeInfo[] ItemInfo { get; set; }

	[XmlArray("ClassInfos"), XmlArrayItem("MyClassInfo", typeof(MyClassInfo))]
	public MyClassInfo[] ClassInfo { get; set; }

	[XmlArray("PetInfos"), XmlArrayItem("PetItemInfo", typeof(PetItemInfo))]
	public PetItemInfo[] PetInfo { get; set; }
}
