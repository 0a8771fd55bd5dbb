using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			string c = "LobbyUI/CouponWindow";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "show LobbyUI/SettingWindow", "send LobbyUI/SettingWindow OnCouponWindow", "wait 1", "show " + c, "send " + c + " OnOKCoupon", "wait 1");
			System.Console.WriteLine("BOX " + Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "input " + c + "/inputCoupon WELCOME2026", "send " + c + " OnOKCoupon", "wait 2");
			System.Console.WriteLine("BOX2 " + Play.Texts(Play.Box()) + play.Me.User.Gold);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1", "show LobbyUI/LobbyWindow/InvenWindow/labelGamePoint", "click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "send LobbyUI/SettingWindow OnCouponWindow", "wait 1", "input " + c + "/inputCoupon WELCOME2026", "send " + c + " OnOKCoupon", "wait 2");
			System.Console.WriteLine("BOX3 " + Play.Texts(Play.Box()) + play.Me.User.Gold);
		}
	}
}
