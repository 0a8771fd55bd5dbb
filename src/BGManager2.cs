/// <summary>
/// The map's background when it has a stage picture: ShowStageBG brings the normal picture back.
/// </summary>
public class BGManager2 : BGManager
{
	public void ShowStageBG()
	{
		ChangeBG(BGType.BG_NORMAL);
	}
}
