using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			string g = "LobbyUI/GridListWindow/Panel/Grid/";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonMessage", "wait 1");
			play.Do("send " + g + "InviteItem_1 OnInviteFriend", "wait 2");
			System.Console.WriteLine("BOX2 " + Play.Box() + " " + play.Me.User.PlayCount + " msgs " + play.Me.Messages.Count);
			play.Do("click LobbyUI/LobbyWindow/ButtonMessage", "wait 1", "show LobbyUI/GridListWindow", "send LobbyUI/GridListWindow OnGridWindowOK", "wait 2", "show LobbyUI/GridListWindow");
			System.Console.WriteLine("BOX3 " + Play.Box() + " " + play.Me.User.PlayCount + " msgs " + play.Me.Messages.Count);
			play.Do("show LobbyUI/LobbyWindow/InvenWindow");
		}
	}
}
