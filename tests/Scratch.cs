using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			string g = "LobbyUI/PlaycountGachaWindow";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "send LobbyUI/LobbyWindow/ShopWindow ButtonGachaClicked", "wait 1", "show " + g, "click " + g + "/ButtonStart", "wait 6", "show " + g);
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()) + " " + play.Me.User.PlayCount + " gold " + play.Me.User.Gold + " ruby " + play.Me.User.Ruby);
			play.Do("click " + g + "/ButtonStart", "wait 6", "show " + g);
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()) + " " + play.Me.User.PlayCount + " gold " + play.Me.User.Gold + " ruby " + play.Me.User.Ruby);
		}
	}
}
