/// <summary>
/// The names are written in VersionData.xml. Texture is the name most callers use for an image.
/// </summary>
public enum DownloadType
{
	AssetBundle,
	Image,
	String,
	Texture = Image,
	Last = 3
};
