/// <summary>
/// Version numbers passed to DownloadManager.ReqData.
/// </summary>
public class ChecksumType
{
	public const int NoCheck = 1;
}
