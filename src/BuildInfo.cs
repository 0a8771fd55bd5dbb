/*
 * Build settings read from XML attributes: the latest build number, a store link for each
 * platform, a public key, the intimate image link, a sandbox value kept as an int, and the wording
 * for invites, plays, play-count requests and posts, each split into a friend's and my own.
 */
using System.Xml.Serialization;

public class BuildInfo
{
	[XmlAttributeAttribute("LastBuildVer")]
	public int LastBuildVer;

	[XmlAttributeAttribute("AppStoreURL")]
	public string AppStoreURL;

	[XmlAttributeAttribute("GoogleStoreURL")]
	public string GoogleStoreURL;

	[XmlAttributeAttribute("AppPublicKey")]
	public string AppPublicKey;

	[XmlAttributeAttribute("IntimateImageURL")]
	public string IntimateImageURL;

	[XmlAttributeAttribute("IsSandbox")]
	public int IsSandbox;

	[XmlAttributeAttribute("InviteFriendWord")]
	public string InviteFriendWord;

	[XmlAttributeAttribute("InviteMyWord")]
	public string InviteMyWord;

	[XmlAttributeAttribute("PlayFriendWord")]
	public string PlayFriendWord;

	[XmlAttributeAttribute("PlayMyWord")]
	public string PlayMyWord;

	[XmlAttributeAttribute("PlayCountRequestWord")]
	public string PlayCountRequestWord;

	[XmlAttributeAttribute("PostFriendWord")]
	public string PostFriendWord;

	[XmlAttributeAttribute("PostMyWord")]
	public string PostMyWord;
}
