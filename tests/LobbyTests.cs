// The lobby (GameScene) jobs, driven from the title through the game's own code.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test makes its own Play, which gives a fresh server state and data folder and clears the
/// client's UserInfoManager, so no test sees another's purchases and the account starts each time
/// with 30 rubies, 5 tickets and 3,800 gold.
/// </summary>
public class LobbyTests
{
	const string Inven = "LobbyUI/LobbyWindow/InvenWindow";
	const string Shop = "LobbyUI/LobbyWindow/ShopWindow";

	[Fact]
	public void HomeTabShowsTheAccount()
	{
		using (Play play = new Play())
		{
			play.Login();
			// Play.Texts ends every non-empty label with '|', so the text expected from a single
			// label carries one trailing bar.
			Assert.Equal("30|", Play.Texts(Inven + "/labelRuby"));
			Assert.Equal("5|", Play.Texts(Inven + "/labelPlayCount"));
			// With all five tickets held the refill timer reads MAX; the next test shows the
			// countdown it gives at four.
			Assert.Equal("MAX|", Play.Texts(Inven + "/labelArrowTime"));
			Assert.Equal("40 %|", Play.Texts(Inven + "/labelIntimacy"));
			Assert.Equal("2|", Play.Texts(Inven + "/MessageBadge"));
			Assert.Equal("Lv.1 하오마루|", Play.Texts(Inven + "/labelInfo1"));
		}
	}

	[Fact]
	public void TicketsRefillOnTheServerAndInTheLobbyBeforeAnyRun()
	{
		using (Play play = new Play())
		{
			// Three tickets, the last one 500 s ago: the server has added one, 20 s into the next.
			play.Me.User.PlayCount = 3;
			play.Me.LastTicket = System.DateTime.UtcNow.AddSeconds(-500);
			play.Login();
			Assert.Equal("4|", Play.Texts(Inven + "/labelPlayCount"));
			// By the comment above one ticket takes 480 s: 500 - 480 leaves 20 s into the next, so
			// 460 s remain and the timer reads 07 : 40.
			Assert.StartsWith("07 : ", Play.Texts(Inven + "/labelArrowTime"));
			// 470 s passes the 460 s left, so the lobby adds the fifth ticket without another
			// login or run.
			play.Do("wait 470");
			Assert.Equal("5|", Play.Texts(Inven + "/labelPlayCount"));
		}
	}

	[Fact]
	public void ShopBuysAConsumableForGold()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click " + Shop + "/Panel/Grid/ShopItem_2", "send " + Shop + " OnBuyConsumeItem", "wait 1");
			// 3,800 gold less the tile's price of 300 leaves 3,500.
			Assert.Equal("3,500|", Play.Texts(Shop + "/labelGamePoint"));
			Assert.Equal(2, play.Me.Items.First(i => i.ConsumeIndex == "40142003").Amount);
			// The tile shows its price and the new count of 2.
			Assert.Equal("300|2|", Play.Texts(Shop + "/Panel/Grid/ShopItem_2"));
			play.Do("wait 0");
			// wait 0 still runs one frame, after which the lobby's item row also shows the new
			// count.
			Assert.Equal("2|", Play.Texts("LobbyUI/LobbyWindow/GridSelectItem/40142003"));
		}
	}

	[Fact]
	public void RandomBoxRevealsItsPrize()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click " + Shop + "/Panel/Grid/ShopItem_6", "send " + Shop + " OnBuyConsumeItem", "wait 4");
			// The box costs 3 of the 30 rubies, and the server account and the shop's cash label
			// both read 27.
			Assert.Equal(27, play.Me.User.Ruby);
			// Amounts are summed over all entries, so this holds whichever item the box gave.
			Assert.Equal(3, play.Me.Items.Sum(i => i.Amount));
			Assert.Equal("27|", Play.Texts(Shop + "/labelCash"));
		}
	}

	[Fact]
	public void ConsumableTileTogglesForTheRun()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142001");
			// The state is read from the SelectItem component, not from a label.
			Assert.True(GameObject.Find("LobbyUI/LobbyWindow/GridSelectItem/40142001").GetComponent<SelectItem>().isSelect);
		}
	}

	[Fact]
	public void WeaponIsBoughtAfterThePriceConfirmation()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyWeapon", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_3", "send LobbyUI/PopWindow OnPopWindowOK", "wait 1");
			// The confirmation box names the real sword (진검) before Yes is clicked.
			Assert.Contains("진검", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			// 3,800 less 3,000 leaves 800; the server account and the client's cached UserInfo
			// both carry the new weapon index.
			Assert.Equal(800, play.Me.User.Gold);
			Assert.Equal("21201002", play.Me.User.WeaponIndex);
			Assert.Equal("21201002", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].WeaponIndex);
			// The home tab's attack radius reads 220 with the new weapon.
			Assert.Equal("공격 반경 : 220|", Play.Texts(Inven + "/labelInfo2Attr1"));
			// The old one is equipped again, and the home tab shows it at once.
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "send LobbyUI/PopWindow OnClickBuyWeapon", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_2", "send LobbyUI/PopWindow OnPopWindowOK", "wait 2");
			// The wooden sword (목검) at PopItem_2 is equipped again without a Yes click, and the
			// radius is back to 200.
			Assert.Equal("Lv.1 목검|공격 반경 : 200|", Play.Texts(Inven + "/labelInfo2Name") + Play.Texts(Inven + "/labelInfo2Attr1"));
		}
	}

	[Fact]
	public void HelperIsBoughtIntoTheSecondSlotWithItsValues()
	{
		using (Play play = new Play())
		{
			play.Me.User.Gold = 9000;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "send " + Shop + " OnClickReplacePanel", "send LobbyUI/PopWindow OnClickBuyHelper2", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_3", "send LobbyUI/PopWindow OnPopWindowOK", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			// The helper lands in HelperIndex2, and the shop panel shows its two values: 4 uses
			// (회) and 18 seconds (초).
			Assert.Equal("51201002", play.Me.User.HelperIndex2);
			Assert.Equal("4 회|", Play.Texts(Shop + "/labelInfo2Attr1"));
			Assert.Equal("18 초|", Play.Texts(Shop + "/labelInfo2Attr2"));
		}
	}

	[Fact]
	public void TooLittleRubyLeadsToTheRubyTab()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyCharacter", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_5", "send LobbyUI/PopWindow OnPopWindowOK", "wait 1");
			// The box says rubies are short (루비가 부족합니다); Yes on it opens the popup on its ruby
			// tab, titled 루비.
			Assert.Contains("루비가 부족합니다", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			Assert.Equal("루비|", Play.Texts("LobbyUI/PopWindow/labelTitle"));
		}
	}

	[Fact]
	public void RubiesAreExchangedForGold()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyGold", "wait 2", "send LobbyUI/PopWindow OnPopWindowOK", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			// Ten of the 30 rubies become 1,000 gold on top of 3,800, and the client's cached copy
			// shows the same 4,800 as the server.
			Assert.Equal(4800, play.Me.User.Gold);
			Assert.Equal(20, play.Me.User.Ruby);
			Assert.Equal(4800, UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold);
		}
	}

	[Fact]
	public void RubyPaymentIsRefusedUnpaidAndCreditedPaid()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyRuby", "wait 2", "send LobbyUI/PopWindow OnPopWindowOK", "wait 2");
			// Unpaid, the purchase ends on local message 62 and the server's rubies stay at 30.
			Assert.Equal(GlobalText.GetInstance.GetLocalMessage(62) + "|", Play.Texts(Play.Box()));
			Assert.Equal(30, play.Me.User.Ruby);
			// Paid, the purchase brings its ten rubies.
			Activity.PayNextPurchase();
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "send LobbyUI/PopWindow OnClickBuyRuby", "wait 2", "send LobbyUI/PopWindow OnPopWindowOK", "wait 2");
			Assert.Equal(40, play.Me.User.Ruby);
		}
	}

	[Fact]
	public void CancellingACurrencyTabOpensTheCoupons()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyGold", "wait 2", "send LobbyUI/PopWindow OnPopWindowCancel", "wait 1");
			// Cancel on the gold tab leaves the coupon window in the scene.
			Assert.NotNull(GameObject.Find("LobbyUI/CouponWindow"));
		}
	}

	[Fact]
	public void PetIsSummonedForItsPrice()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "send LobbyUI/PetWindow OnSummonPet", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 4");
			// The starting pet plus the summoned one make two, and the summon takes 2,000 of the
			// 3,800 gold.
			Assert.Equal(2, play.Me.Pets.Count);
			Assert.Equal(1800, play.Me.User.Gold);
			Assert.Equal(play.Me.User.PetIndex, UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex);
			// The home tab's pet label no longer names the sparrow (참새).
			Assert.DoesNotContain("참새", Play.Texts(Inven + "/labelPet"));
		}
	}

	[Fact]
	public void SummonIsRefusedWhenEveryPetIsOwned()
	{
		using (Play play = new Play())
		{
			// Only the summon entry itself is left in the store, and it is no pet.
			play.Me.Pets.AddRange(new[] { "30202003", "30202004" });
			play.Login().Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "send LobbyUI/PetWindow OnSummonPet", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 6");
			// The two added pets plus the starting one make three, and the gold stays at 3,800, so
			// the refused summon charges nothing.
			Assert.Equal(3, play.Me.Pets.Count);
			Assert.Equal(3800, play.Me.User.Gold);
		}
	}

	[Fact]
	public void OwnedPetIsEquipped()
	{
		using (Play play = new Play())
		{
			play.Me.Pets.Add("30202003");
			play.Login().Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "click LobbyUI/PetWindow/Panel/Grid/PetItem_3", "send LobbyUI/PetWindow OnPetWindowOK", "wait 1");
			Assert.Equal("30202003", play.Me.User.PetIndex);
			Assert.Equal("30202003", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex);
		}
	}

	[Fact]
	public void TwelfthPetIsTheLast()
	{
		using (Play play = new Play())
		{
			// Eleven added to the one owned make twelve, and the summon is answered at once with
			// local message 33 rather than a confirmation.
			for (int i = 0; i < 11; i++) play.Me.Pets.Add("3030000" + i);
			play.Login().Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "send LobbyUI/PetWindow OnSummonPet", "wait 1");
			Assert.Equal(GlobalText.GetInstance.GetLocalMessage(33) + "|", Play.Texts(Play.Box()));
		}
	}

	[Fact]
	public void DuplicateLoginRestartsAtTheTitle()
	{
		using (Play play = new Play())
		{
			play.Login();
			// The server-side token now differs from the client's, so the summon's request is
			// answered as a login from elsewhere.
			play.Me.Token = "another device";
			play.Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "send LobbyUI/PetWindow OnSummonPet", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 1");
			// Local message 42 is shown, and OK on it returns to the Title scene.
			Assert.Contains(GlobalText.GetInstance.GetLocalMessage(42), Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}

	[Fact]
	public void UnansweredWaitBecomesAnErrorAfterNinetySeconds()
	{
		using (Play play = new Play())
		{
			play.Login();
			play.Me.Token = "another device";
			play.Do("send LobbyUI/PetWindow OnClickBuyPet", "wait 1", "send LobbyUI/PetWindow OnSummonPet", "wait 1");
			// The summon's wait box stays open under the login error.
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 91");
			// 91 s is past the ninety-second limit, so the open wait box has become an "Error :"
			// box whose OK also returns to the title.
			Assert.StartsWith("Error :", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TenIdleMinutesEndTheSession()
	{
		using (Play play = new Play())
		{
			// wait 601 is just past ten minutes between the two taps; after the second tap a box
			// says the session ends for long inactivity.
			play.Login().Do("tap", "wait 601", "tap", "wait 1");
			Assert.Equal("장시간 플레이 하지 않아서 접속종료됩니다|", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TrialRunPlaysTheCharacterAndReturnsHome()
	{
		using (Play play = new Play())
		{
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyCharacter", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_3", "send LobbyUI/PopWindow OnPopWindowOK", "wait 3");
			// The trial sets bAgritainment and switches the client's cached class to the tried
			// character, while the server's PlayCount stays at 5, so no ticket is spent.
			Assert.True(GameManager.GetInstance.bAgritainment);
			Assert.Equal("11201002", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex);
			Assert.Equal(5, play.Me.User.PlayCount);
			play.Do("wait 25");
			// After 25 s the trial has ended: the flag is clear, the cached class is back to
			// 11201001 and the lobby's inventory window is found again.
			Assert.False(GameManager.GetInstance.bAgritainment);
			Assert.Equal("11201001", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex);
			Assert.NotNull(GameObject.Find("LobbyUI/LobbyWindow/InvenWindow"));
		}
	}
}
