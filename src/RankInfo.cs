/*
 * Maps one ranking row's XML attributes to fields. Rank, best results and levels are ints; class,
 * weapon, pet and helper entries are strings holding indexes or textures.
 */
using System.Xml.Serialization;

public class RankInfo
{
	[XmlAttributeAttribute("Uid")]
	public string Uid;

	[XmlAttributeAttribute("Rank")]
	public int Rank;

	[XmlAttributeAttribute("BestScore")]
	public int BestScore;

	/// <summary>
	/// BestScoreClassIndex and ClassIndex are separate attributes, each read on its own, so the two
	/// can hold different values.
	/// </summary>
	[XmlAttributeAttribute("BestScoreClassIndex")]
	public string BestScoreClassIndex;

	[XmlAttributeAttribute("BestCombo")]
	public int BestCombo;

	[XmlAttributeAttribute("BestDistance")]
	public int BestDistance;

	[XmlAttributeAttribute("ClassIndex")]
	public string ClassIndex;

	/// <summary>
	/// Levels are read as ints; a value that is not an integer fails deserialization of the whole
	/// reply.
	/// </summary>
	[XmlAttributeAttribute("ClassLevel")]
	public int ClassLevel;

	[XmlAttributeAttribute("ClassTexture")]
	public string ClassTexture;

	[XmlAttributeAttribute("RelayClassTexture")]
	public string RelayClassTexture;

	[XmlAttributeAttribute("WeaponIndex")]
	public string WeaponIndex;

	[XmlAttributeAttribute("WeaponLevel")]
	public int WeaponLevel;

	[XmlAttributeAttribute("WeaponTexture")]
	public string WeaponTexture;

	[XmlAttributeAttribute("PetIndex")]
	public string PetIndex;

	[XmlAttributeAttribute("PetLevel")]
	public int PetLevel;

	[XmlAttributeAttribute("HelperTexture1")]
	public string HelperTexture1;

	[XmlAttributeAttribute("HelperTexture2")]
	public string HelperTexture2;

	/// <summary>
	/// ElapsedTime and IsPlayCountPerm are ints; a row that omits them reads 0.
	/// </summary>
	[XmlAttributeAttribute("ElapsedTime")]
	public int ElapsedTime;

	[XmlAttributeAttribute("IsPlayCountPerm")]
	public int IsPlayCountPerm;
}
