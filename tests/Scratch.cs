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
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonInvite", "wait 1", "show LobbyUI/GridListWindow");
			play.Do("send " + g + "InviteItem_0 OnInviteFriend", "wait 1");
			System.Console.WriteLine("BOX " + Play.Box() + Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			System.Console.WriteLine("BOX2 " + Play.Box() + " " + string.Join(",", play.Me.Invited) + " gold " + play.Me.User.Gold);
			play.Do("send " + g + "InviteItem_1 OnInviteFriend", "wait 1");
			System.Console.WriteLine("BOX3 " + Play.Box() + Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			System.Console.WriteLine("BOX4 " + Play.Box() + Play.Texts(Play.Box()));
			play.Do("send " + g + "InviteItem_0 OnInviteFriend", "wait 1", "show LobbyUI/GridListWindow");
		}
	}
}
