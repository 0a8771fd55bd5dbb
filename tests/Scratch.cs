using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSchool", "wait 1", "show LobbyUI/SchoolRankingWindow", "send LobbyUI/SchoolRankingWindow OpenGetGiftUrls");
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()));
			play.Me.SchoolName = "";
			play.Do("click LobbyUI/LobbyWindow/ButtonSchool", "wait 1", "show LobbyUI/SchoolSignUpPopup", "send LobbyUI/SchoolSignUpPopup LinkUrl");
			System.Console.WriteLine("POS " + GameObject.Find("LobbyUI/SchoolSignUpPopup").transform.localPosition);
		}
	}
}
