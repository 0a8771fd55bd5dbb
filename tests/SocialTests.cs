// The friends, messages, invites, coupon, gacha, settings and school jobs of the lobby.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test logs in through its own Play and drives the lobby with "click", "send" (a path and a
/// handler name), "input" and "key" commands. Play.Box gives the open message box's path or null,
/// and Play.Texts gives the texts under a path, each followed by "|".
/// </summary>
public class SocialTests
{
	/// <summary>
	/// Prefix of the ranking rows, which are named RankItem_ and a number. The row number is not
	/// the uid: tapping row 10001 records uid 1002.
	/// </summary>
	const string Rank = "LobbyUI/RankWindow/Panel/Grid/";

	[Fact]
	public void RankingSendsCourageOnceAndOpensAProfile()
	{
		using (Play play = new Play())
		{
			play.Login();
			Assert.Equal("친구A|12,000|", Play.Texts(Rank + "RankItem_10001"));
			Assert.Equal("러너|0|", Play.Texts(Rank + "RankItem_10003"));
			// The first tap asks a yes/no question. Confirming it sends courage, which the server
			// keeps under the friend's uid.
			play.Do("send " + Rank + "RankItem_10001 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			Assert.True(play.Me.SentCourage.ContainsKey("1002"));
			// After sending, the row's Date label begins with 1.
			Assert.StartsWith("1", Play.Texts(Rank + "RankItem_10001/Date"));
			// Still in its cooldown: a second tap asks nothing.
			play.Do("send " + Rank + "RankItem_10001 OnClickMessage", "wait 0.5");
			Assert.Null(Play.Box());
			// My own row moves my receive setting on.
			play.Do("send " + Rank + "RankItem_10003 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			// Confirming on the player's own row sets this value to 2.
			Assert.Equal(2, play.Me.IsPlayCountPerm);
			play.Do("send " + Rank + "RankItem_10002 OnClickStatus", "wait 1");
			Assert.Contains("친구B|", Play.Texts("LobbyUI/GamePopWindow/FriendStatusWindow"));
			// Both texts must appear in the status window, with the score grouped by thousands.
			Assert.Contains("5,400|", Play.Texts("LobbyUI/GamePopWindow/FriendStatusWindow"));
		}
	}

	[Fact]
	public void MessagesAcceptOneSendBackAndAll()
	{
		using (Play play = new Play())
		{
			const string List = "LobbyUI/GridListWindow/Panel/Grid/";
			// The accounts file is loaded here and handed to Activity.Current. The test keeps the
			// same object so it can change a friend's message block later, while the game runs.
			AccountsFile accounts = AccountsFile.Load(AccountsFile.DefaultPath());
			Activity.Current = new Activity(accounts);
			// Added before Login, so the list opens with this extra message from uid 1002.
			play.Me.Messages.Add(new MessageInfo { Idx = 99, Uid = "1002", IsElapsedTime = 1, IsPlayCountPerm = 1 });
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonMessage", "wait 1");
			Assert.Equal("친구A|", Play.Texts(List + "InviteItem_0"));
			// Friend B blocks messages, so his is only accepted; the list is drawn again without it.
			play.Do("send " + List + "InviteItem_1 OnInviteFriend", "wait 2");
			// Each accepted message adds one ticket: 6 here, then 7 and 8.
			Assert.Equal(6, play.Me.User.PlayCount);
			Assert.False(play.Server.Find("1003").Messages.Any());
			// Two rows are left, both from friend A.
			Assert.Equal("친구A|친구A|", Play.Texts(List.TrimEnd('/')));
			// One of friend A's is accepted and courage goes back to him.
			play.Do("send " + List + "InviteItem_0 OnInviteFriend", "wait 1").Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			Assert.Equal(7, play.Me.User.PlayCount);
			// Sending back leaves exactly one message on friend A's server account.
			Assert.Single(play.Server.Find("1002").Messages);
			// The last one goes with all.
			play.Do("send LobbyUI/GridListWindow OnGridWindowOK", "wait 2");
			Assert.Equal(8, play.Me.User.PlayCount);
			Assert.Empty(play.Me.Messages);
			// The inventory label follows the new ticket count.
			Assert.Equal("8|", Play.Texts("LobbyUI/LobbyWindow/InvenWindow/labelPlayCount"));
			// All are accepted from the shop tab too, where the home tab is hidden.
			play.Me.Messages.Add(new MessageInfo { Idx = 100, Uid = "1002", IsElapsedTime = 1, IsPlayCountPerm = 1 });
			// The box left by the last accept is dismissed first, and the shop tab is opened
			// before the message list.
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/ButtonMessage", "wait 1", "send LobbyUI/GridListWindow OnGridWindowOK", "wait 2");
			Assert.Equal(9, play.Me.User.PlayCount);
			Assert.Equal("모두 수락되었습니다|", Play.Texts(Play.Box()));
			// Accepting all also closes the list window.
			Assert.Null(GameObject.Find("LobbyUI/GridListWindow"));
			// Friend A has blocked messages since the list came: sending back fails and his row is marked blocked.
			accounts.Find("1002").message_blocked = true;
			play.Me.Messages.Add(new MessageInfo { Idx = 101, Uid = "1002", IsElapsedTime = 1, IsPlayCountPerm = 1 });
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "click LobbyUI/LobbyWindow/ButtonMessage", "wait 1", "send " + List + "InviteItem_0 OnInviteFriend", "wait 1").Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			Assert.Equal("친구가 메세지를 거부 한 상태입니다.|", Play.Texts(Play.Box()));
			// After the failed send, the game's own friend list holds uid 1002 as blocked.
			Assert.True(UserInfoManager.GetInstance.listAppKakaoFriend.Single(f => f.szUserID == "1002").bBlocked);
		}
	}

	[Fact]
	public void InviteAFriendOnceForTheReward()
	{
		using (Play play = new Play())
		{
			const string List = "LobbyUI/GridListWindow/Panel/Grid/";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonInvite", "wait 1");
			Assert.Equal("친구C|", Play.Texts(List + "InviteItem_0"));
			// The invite event's first slot shows its count and reward.
			Assert.Equal("5명|1000|", Play.Texts("LobbyUI/GridListWindow/Event/Slot0"));
			play.Do("send " + List + "InviteItem_0 OnInviteFriend", "wait 1").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			Assert.Contains("1004", play.Me.Invited);
			// Inviting records uid 1004 and adds 100 gold and one ticket.
			Assert.Equal(3900, play.Me.User.Gold);
			Assert.Equal(6, play.Me.User.PlayCount);
			Assert.Equal("초대이벤트 보상|100|", Play.Texts(Play.Box()));
			// Friend D blocks messages and cannot be invited.
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK").Do("click " + Play.Box() + "/Buttons/ButtonOK", "send " + List + "InviteItem_1 OnInviteFriend", "wait 1");
			Assert.Null(Play.Box());
		}
	}

	[Fact]
	public void LastWeeksRanking()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonPastRank", "wait 1");
			// Rows are listed best first, with scores grouped by thousands.
			Assert.Equal("친구A|11,000|러너|8,000|친구B|5,000|", Play.Texts("LobbyUI/GridListWindow/Panel/Grid"));
		}
	}

	[Fact]
	public void NoLastWeekNoList()
	{
		using (Play play = new Play())
		{
			// The server's last-week seed loses the entry for uid 1001. The window then opens with
			// an empty grid and no box.
			play.Server.Seed.LastWeek = play.Server.Seed.LastWeek.Where(p => p.Uid != "1001").ToArray();
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonPastRank", "wait 1");
			Assert.Null(Play.Box());
			Assert.Equal("", Play.Texts("LobbyUI/GridListWindow/Panel/Grid"));
		}
	}

	[Fact]
	public void CouponCodeGivesItsRewardOnce()
	{
		using (Play play = new Play())
		{
			const string Coupon = "LobbyUI/CouponWindow";
			// Confirming with nothing typed shows a box and pays nothing.
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "send LobbyUI/SettingWindow OnCouponWindow", "wait 1", "send " + Coupon + " OnOKCoupon", "wait 1");
			Assert.Equal("입력한 문구가 없습니다|", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "input " + Coupon + "/inputCoupon WELCOME2026", "send " + Coupon + " OnOKCoupon", "wait 2");
			// 5,800 is 2,000 above the 3,800 gold that the mission test counts from.
			Assert.Equal(5800, play.Me.User.Gold);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			// The lobby's gold label shows the new amount once the box is closed.
			Assert.Equal("5,800|", Play.Texts("LobbyUI/LobbyWindow/InvenWindow/labelGamePoint"));
			play.Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "send LobbyUI/SettingWindow OnCouponWindow", "wait 1", "input " + Coupon + "/inputCoupon WELCOME2026", "send " + Coupon + " OnOKCoupon", "wait 2");
			// The same code, entered in a fresh coupon window, is refused and the gold stays the
			// same.
			Assert.Equal("이미 사용한 쿠폰입니다.|", Play.Texts(Play.Box()));
			Assert.Equal(5800, play.Me.User.Gold);
		}
	}

	[Fact]
	public void PlayTicketGachaDrawsAPrizeOfTheList()
	{
		using (Play play = new Play())
		{
			const string Gacha = "LobbyUI/PlaycountGachaWindow";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "send LobbyUI/LobbyWindow/ShopWindow ButtonGachaClicked", "wait 1");
			Assert.Equal("500|x3|보호막|", Play.Texts(Gacha + "/Panel/Grid"));
			play.Do("click " + Gacha + "/ButtonStart", "wait 6");
			// One draw takes tickets and leaves 2.
			Assert.Equal(2, play.Me.User.PlayCount);
			Assert.Contains(GameObject.Find(Gacha).GetComponent<PlaycountGachaWindow>().labelResult.text, new[] { "500", "x3", "보호막" });
			// Exactly one of the three outcomes must hold: 4,300 gold, 33 rubies or 3 items in
			// all. That means a draw pays a single prize.
			Assert.Equal(1, new[] { play.Me.User.Gold == 4300, play.Me.User.Ruby == 33, play.Me.Items.Sum(i => i.Amount) == 3 }.Count(won => won));
			// Two tickets left: the draw is refused and the ticket shop offered.
			play.Do("click " + Gacha + "/ButtonStart", "wait 2");
			Assert.StartsWith("용기가 없습니다.", Play.Texts(Play.Box()));
		}
	}

	[Fact]
	public void AConsumablePrizeAddsToItsOwnCount()
	{
		using (Play play = new Play())
		{
			const string Gacha = "LobbyUI/PlaycountGachaWindow";
			// 60 tickets are set before Login so that repeated draws are not refused.
			play.Me.User.PlayCount = 60;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "send LobbyUI/LobbyWindow/ShopWindow ButtonGachaClicked", "wait 1");
			MyConsumeInfo shield = play.Me.Items.First(i => i.ConsumeIndex == "40142003");
			// Draws until the shield count leaves 1, at most 20 times with 6 s each.
			for (int i = 0; i < 20 && shield.Amount == 1; i++) play.Do("click " + Gacha + "/ButtonStart", "wait 6");
			// The prize adds to the existing count, and the account, UserInfoManager's copy and
			// the lobby grid all show 2.
			Assert.Equal(2, shield.Amount);
			Assert.Equal(2, UserInfoManager.GetInstance.userinfoCollection.ItemInfo.First(i => i.ConsumeIndex == "40142003").Amount);
			Assert.Equal("2|", Play.Texts("LobbyUI/LobbyWindow/GridSelectItem/40142003"));
		}
	}

	[Fact]
	public void SettingsStayAcrossARestartAndLogoutReturnsToTheTitle()
	{
		using (Play play = new Play())
		{
			const string Setting = "LobbyUI/SettingWindow";
			// A click flips a checkbox. After the second Login, BG therefore reads off and IC on,
			// while FX, which was never clicked, stays on.
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "click " + Setting + "/checkboxBG", "click " + Setting + "/checkboxIC", "send " + Setting + " OnHideSettingWindow", "wait 1");
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1");
			Assert.False(GameObject.Find(Setting + "/checkboxBG").GetComponent<UICheckbox>().isChecked);
			Assert.True(GameObject.Find(Setting + "/checkboxIC").GetComponent<UICheckbox>().isChecked);
			Assert.True(GameObject.Find(Setting + "/checkboxFX").GetComponent<UICheckbox>().isChecked);
			play.Do("send " + Setting + " OnKakaoLogout", "wait 1");
			Assert.Equal("로그아웃이 되어서 재시작합니다|", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			// Confirming the logout box loads the Title scene.
			Assert.Equal("Title", Application.loadedLevelName);
			// The next login gives no attendance reward, so its window stays shut.
			play.Do("wait 10").Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2").Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 5");
			// Logging in again from the title returns to GameScene.
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Null(GameObject.Find("LobbyUI/DailyRewardWindow"));
		}
	}

	[Fact]
	public void WithdrawalEndsTheGame()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSetting", "wait 1", "send LobbyUI/SettingWindow OnUnregister", "wait 1");
			play.Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			// Confirming the withdrawal sets the account's status to 2, and the next OK quits the
			// game.
			Assert.Equal(2, play.Me.Check.WithdrawalStatus);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			Assert.True(Engine.Quitting);
		}
	}

	[Fact]
	public void SchoolRankingOrTheSignUp()
	{
		using (Play play = new Play())
		{
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonSchool", "wait 1");
			// With a school name set, the window shows the account's school and the ranking.
			Assert.Equal("한빛고등학교|", Play.Texts("LobbyUI/SchoolRankingWindow/labelMySchool"));
			Assert.Equal("새솔중학교|", Play.Texts("LobbyUI/SchoolRankingWindow/Rank2"));
			Assert.True(GlobalValue.IsSchoolOK);
			// The name is cleared while logged in and is read again when the window is opened once
			// more.
			play.Me.SchoolName = "";
			play.Do("click LobbyUI/LobbyWindow/ButtonSchool", "wait 1");
			Assert.False(GlobalValue.IsSchoolOK);
			// The sign-up popup stands at local y 0.
			Assert.Equal(Vector3.zero.y, GameObject.Find("LobbyUI/SchoolSignUpPopup").transform.localPosition.y);
		}
	}

	[Fact]
	public void IntimacyAtAHundredGivesItsRewardAndThePicture()
	{
		using (Play play = new Play())
		{
			// The rate is 90 before the send, and one confirmed courage brings it to 100.
			play.Me.User.IntimateRate = 90;
			play.Login().Do("send " + Rank + "RankItem_10001 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 3");
			Assert.Equal("친밀도 100%가 되었습니다.|", Play.Texts(Play.Box()));
			// 4,800 gold is 1,000 above 3,800.
			Assert.Equal(4800, play.Me.User.Gold);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1", "click LobbyUI/LobbyWindow/InvenWindow/ButtonIntimacy", "wait 2");
			// After the reward, the intimacy window shows 0 %.
			Assert.Equal("0 %|", Play.Texts("LobbyUI/GamePopWindow/IntimacyWindow"));
		}
	}

	[Fact]
	public void BoastToTheFriendARunOvertook()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			// With friend bests of 1 and 0, any scoring run overtakes both.
			play.Server.Find("1002").User.BestScore = 1;
			play.Server.Find("1003").User.BestScore = 0;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2");
			// Up to 20 steps of 0.3 s, every third a jump and the others attacks, stopping at the
			// first kill.
			for (int i = 0; i < 20 && GameManager.GetInstance.nKillCount == 0; i++) play.Do(i % 3 == 2 ? "click PanelGameUI/RightButtonPos/ButtonJump" : "click PanelGameUI/LeftButtonPos/ButtonAttack", "wait 0.3");
			// After the round ends, the result window is sent OnResultWindow and the overtake
			// window's post button is clicked.
			play.Do("wait 20", "send LobbyUI/GameResultWindow OnResultWindow", "wait 3", "click LobbyUI/GamePopWindow/ChangeRankWindow/Buttons/ButtonPost", "wait 1");
			Assert.Equal("추월 자랑|", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			// Boasting leaves the account's intimacy rate at 45.
			Assert.Equal(45, play.Me.User.IntimateRate);
		}
	}
}
