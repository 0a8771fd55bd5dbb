/// <summary>
/// One version-list entry, pairing a file's name and download type with its VerDate stamp.
/// </summary>
public class AssetsVerData
{
	public AssetsVerData(){}
	public DownloadType downloadType
	{
		get;
		set;
	}

	public string fileName
	{
		get;
		set;
	}

	public long VerDate
	{
		get;
		set;
	}
}
