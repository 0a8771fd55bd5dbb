using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			string g = "LobbyUI/SettingWindow";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "send " + g + " OnUnregister", "wait 1");
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()) + play.Me.Check.WithdrawalStatus);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 2");
			System.Console.WriteLine("Quit " + Engine.Quitting);
		}
	}
}
