// Title and login (scene 0), through the game's own code with the stand-ins.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void IntroFadesToTheLoginStatus()
	{
		// Each test builds its own Play inside a using block, so whatever the run sets up is
		// disposed when the test ends.
		using (Play play = new Play())
		{
			play.Start().Do("wait 6.5");
			// Texts evidently joins the labels under a path with a trailing '|' (the tutorial
			// asserts end with one), so trimming it leaves the single status label.
			Assert.Equal("로그인 대기중", Play.Texts("UI/NetworkStatus").TrimEnd('|'));
		}
	}

	[Fact]
	public void LoginLoadsTheAccountAndPreloadsItsFiles()
	{
		using (Play play = new Play())
		{
			play.Login();
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Equal("1001", UserInfoManager.GetInstance.szUid);
			// 3,000 to start, 500 for last week's rank and 300 for today's attendance.
			Assert.Equal("3,800", Play.Texts("LobbyUI/LobbyWindow/InvenWindow/labelGamePoint").TrimEnd('|'));
			Assert.Equal(3800, play.Me.User.Gold);
			Assert.NotNull(GameObject.Find("LobbyUI/DailyRewardWindow"));
			Assert.Equal("1002", UserInfoManager.GetInstance.pastRankinfoCollection.RankInfo[0].Uid);
			// VersionData.xml's files are fetched and kept beside the local copy of the list.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "VersionData.xml")));
			string coin = Path.Combine(Application.persistentDataPath, "data", "ui_coin_img.png");
			Assert.True(File.Exists(coin));
			// A file whose version on the server is newer than the local list's is fetched and cached again.
			byte[] served = File.ReadAllBytes(coin);
			string versions = Path.Combine(Application.persistentDataPath, "VersionData.xml");
			// Lowering this version entry in the local list makes the server's entry newer, which
			// is what triggers a second fetch.
			File.WriteAllText(versions, File.ReadAllText(versions).Replace("20261201", "20261101"));
			// The one-byte stub is only replaced if the next login really downloads the file
			// again.
			File.WriteAllBytes(coin, new byte[] { 1 });
			play.Login();
			// Matching the bytes served the first time shows that the stub was overwritten by a
			// fresh download.
			Assert.Equal(served, File.ReadAllBytes(coin));
		}
	}

	[Fact]
	public void AFailedSignInOffersTheKakaoButtonAgain()
	{
		using (Play play = new Play())
		{
			AccountsFile accounts = AccountsFile.Load(AccountsFile.DefaultPath());
			// The accounts file is loaded and changed before Start, and becomes the current
			// Activity, so this run signs in with an id the test expects to be rejected.
			accounts.signIn = "9999";
			Activity.Current = new Activity(accounts);
			play.Start().Do("wait 10");
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("UI/PanelButtons/ButtonKakao"));
		}
	}

	[Fact]
	public void BlockedAccountIsToldAndLoggedOut()
	{
		using (Play play = new Play())
		{
			// Check is set before Start so that the login check for this user reports a block.
			play.Me.Check = new UserCheck { Status = (int)UserStatus.BlockUser, BlockStatus = 2 };
			play.Start().Do("wait 10");
			Assert.Contains("1001", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK", "wait 1");
			// The value 2 matches the BlockStatus given above, so the block status is what ends up
			// in nUnregister.
			Assert.Equal(2, GlobalValue.nUnregister);
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}

	[Fact]
	public void PendingWithdrawalAsksToRegisterAgain()
	{
		using (Play play = new Play())
		{
			play.Me.Check = new UserCheck { Status = (int)UserStatus.WithdrawalUser, WithdrawalStatus = 2 };
			play.Start().Do("wait 10");
			string box = Play.Box();
			// Declining to register again is expected to quit the game.
			play.Do("click " + box + "/Buttons/ButtonOC_Cancel");
			Assert.True(Engine.Quitting);
		}
	}

	[Fact]
	public void OldVersionOpensTheStore()
	{
		using (Play play = new Play())
		{
			// The server's last build version is set before Start so that the version check asks
			// for an update.
			play.Server.Seed.Build.LastBuildVer = 19;
			play.Start().Do("wait 3");
			StringWriter log = new StringWriter();
			// Console output is captured so the store address that the OK button opens can be
			// read, then standard output is restored for later tests.
			System.Console.SetOut(log);
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK");
			System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
			Assert.Contains("market://details?id=runner", log.ToString());
		}
	}

	[Fact]
	public void HackToolEndsTheGame()
	{
		using (Play play = new Play())
		{
			AccountsFile accounts = AccountsFile.Load(AccountsFile.DefaultPath());
			// A device reporting this package is expected to trigger the hack-tool notice.
			accounts.device.packages = new[] { "com.example.gamehack" };
			Activity.Current = new Activity(accounts);
			play.Start().Do("wait 3");
			Assert.Contains("해킹툴", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonOK");
			Assert.True(Engine.Quitting);
		}
	}

	[Fact]
	public void TickedImageNoticeStaysAwayForItsDays()
	{
		using (Play play = new Play())
		{
			// The first OK dismisses the text notice, and the image notice then becomes the open
			// box.
			play.Start().Do("wait 10").Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 2");
			string box = Play.Box();
			// Ticking the checkbox before OK should hide the image notice on the next start.
			play.Do("click " + box + "/ImageCommon/NoticeImage/Checkbox", "click " + box + "/Buttons/ButtonOK", "wait 5");
			Assert.Equal("GameScene", Application.loadedLevelName);
			// A new start shows the text notice only.
			play.Start().Do("wait 10").Do("click " + Play.Box() + "/Buttons/ButtonOC_OK", "wait 5");
			Assert.Equal("GameScene", Application.loadedLevelName);
		}
	}
}
