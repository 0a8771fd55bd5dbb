using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			play.Start();
			play.Me.User.IntimateRate = 90;
			string g = "LobbyUI/RankWindow/Panel/Grid/";
			play.Login().Do("send " + g + "RankItem_10001 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 3");
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()) + " rate " + play.Me.User.IntimateRate + " gold " + play.Me.User.Gold);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1", "show LobbyUI/LobbyWindow/InvenWindow/labelIntimacy", "send LobbyUI/GamePopWindow OnShowInmacy", "wait 2", "show LobbyUI/GamePopWindow/IntimacyWindow");
		}
	}
}
