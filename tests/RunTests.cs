// The run, started from the lobby's Start button and played on the HUD's buttons.
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	const string Attack = "click PanelGameUI/LeftButtonPos/ButtonAttack";
	const string Jump = "click PanelGameUI/RightButtonPos/ButtonJump";

	static Play Start(Play play)
	{
		play.Me.User.DidTutorial = 1;
		return play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2");
	}

	static Transform Player { get { return GameObject.Find("MovePlayer").transform; } }

	[Fact]
	public void StartTakesATicketAndRunsOnTheMap()
	{
		using (Play play = new Play())
		{
			Start(play);
			Assert.Equal(4, play.Me.User.PlayCount);
			Assert.NotNull(GameObject.Find("BlockGroup_0"));
			float x = Player.position.x;
			play.Do("wait 1");
			Assert.Equal(PlayerState.Play, GameManager.GetInstance.ePlayerState);
			Assert.True(Player.position.x > x + 100f);
			Assert.True(Player.GetComponent<CharacterController>().isGrounded);
		}
	}

	[Fact]
	public void JumpLeavesTheGroundAndLands()
	{
		using (Play play = new Play())
		{
			Start(play).Do("wait 1.5", Jump, "wait 0.3");
			Assert.True(Player.position.y > 200f);
			play.Do("wait 1");
			Assert.True(Player.GetComponent<CharacterController>().isGrounded);
		}
	}

	[Fact]
	public void AttackKillsAMonsterInRange()
	{
		using (Play play = new Play())
		{
			Start(play);
			Assert.True(PlayUntil(play, () => GameManager.GetInstance.nKillCount > 0));
			Assert.True(GlobalUtil.GetSecureInteger(GameManager.GetInstance.szScore) > 0);
		}
	}

	[Fact]
	public void FallingEndsTheRoundAndReturnsToTheShop()
	{
		using (Play play = new Play())
		{
			// Never jumping, the player falls into the first gap.
			Start(play).Do("wait 20");
			Assert.Equal(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			Assert.Equal(1, play.Me.GamePlayCount);
			Assert.NotNull(GameObject.Find("LobbyUI/LobbyWindow/ShopWindow"));
			Assert.NotNull(GameObject.Find("LobbyUI/GameResultWindow"));
		}
	}

	/// <summary>
	/// Attacks all along and jumps where the road ahead ends, as a player watching the screen does, until
	/// the condition holds or the time runs out.
	/// </summary>
	static bool PlayUntil(Play play, System.Func<bool> done, int steps = 90)
	{
		RaycastHit hit;
		for (int i = 0; i < steps && !done(); i++)
		{
			bool bGap = !Physics.Raycast(Player.position + new Vector3(150f, 0f, 0f), Vector3.down, out hit, 300f);
			play.Do(bGap && Player.GetComponent<CharacterController>().isGrounded ? Jump : Attack, "wait 0.1");
		}
		return done();
	}

	[Fact]
	public void ABlocksItemIsPickedUpOnTheWay()
	{
		using (Play play = new Play())
		{
			Start(play);
			Assert.True(PlayUntil(play, () => GameManager.GetInstance.bMagnet));
		}
	}

	[Fact]
	public void FuryFromAFullGaugeAndBack()
	{
		using (Play play = new Play())
		{
			Start(play);
			GameManager.GetInstance.SetDeltaFuryScore(GlobalValue.FuryScore - 10f);
			Assert.True(PlayUntil(play, () => GameManager.GetInstance.ePlayerState == PlayerState.Fury));
			Assert.True(PlayUntil(play, () => GameManager.GetInstance.ePlayerState == PlayerState.Play));
			Assert.True(GameManager.GetInstance.fFuryScore < GlobalValue.FuryScore);
		}
	}

	[Fact]
	public void PauseHoldsTheRunAndReplayResumesIt()
	{
		using (Play play = new Play())
		{
			Start(play).Do("wait 0.5", "click PanelGameUI/ButtonPause", "wait 0.5");
			float x = Player.position.x;
			play.Do("wait 1");
			Assert.Equal(PlayerState.Pause, GameManager.GetInstance.ePlayerState);
			Assert.Equal(x, Player.position.x);
			play.Do("click LobbyUI/GamePauseWindow/ButtonReplay", "wait 4");
			Assert.True(Player.position.x > x + 100f);
		}
	}

	[Fact]
	public void QuitFromThePauseEndsTheRound()
	{
		using (Play play = new Play())
		{
			Start(play).Do("wait 0.5", "click PanelGameUI/ButtonPause", "wait 0.5", "click LobbyUI/GamePauseWindow/ButtonQuit", "wait 3");
			Assert.Equal(1, play.Me.GamePlayCount);
			Assert.NotNull(GameObject.Find("LobbyUI/LobbyWindow/ShopWindow"));
		}
	}

	[Fact]
	public void EscapeAsksBeforeLeavingAndCancelGoesOn()
	{
		using (Play play = new Play())
		{
			Start(play).Do("wait 0.5", "key Escape", "wait 0.2");
			Assert.Equal(PlayerState.Pause, GameManager.GetInstance.ePlayerState);
			Assert.NotNull(Play.Box());
			play.Do("click " + Play.Box() + "/Buttons/ButtonOC_Cancel", "wait 0.5");
			Assert.Equal(PlayerState.Play, GameManager.GetInstance.ePlayerState);
			Assert.False(Engine.Quitting);
		}
	}

	[Fact]
	public void TheMissionIsShownAndItsRewardPaidAtTheEnd()
	{
		using (Play play = new Play())
		{
			play.Server.Seed.Round.TargetScore = 100;
			Start(play).Do("wait 0.5");
			Assert.Equal("1,000점 넘기|", Play.Texts("PanelGameUI/Mission"));
			Assert.True(PlayUntil(play, () => GameManager.GetInstance.bMissionComplete));
			play.Do("wait 20", "send LobbyUI/GameResultWindow OnResultWindow", "wait 3");
			Assert.True(play.Me.User.Gold > 3800 + 300);
			Assert.Equal("1,000점 넘기|300|", Play.Texts("LobbyUI/GamePopWindow/RewardWindow"));
		}
	}

	[Fact]
	public void RivalsCountDownAndChestsOpenAtFriendsBests()
	{
		using (Play play = new Play())
		{
			play.Server.Find("1002").User.BestDistance = 30;
			play.Server.Find("1003").User.BestDistance = 60;
			Start(play).Do("wait 0.5");
			Assert.EndsWith(" M|", Play.Texts("PanelGameUI/NextRivalDistance"));
			Assert.True(PlayUntil(play, () => Object.FindObjectsOfType(typeof(Treasure)).Cast<Treasure>().Any(t => t.bOpened)));
		}
	}

	[Fact]
	public void ChosenConsumablesStartTheRunDashingAndShielded()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142001",
				"click LobbyUI/LobbyWindow/GridSelectItem/40142003", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.5");
			Assert.Equal(PlayerState.StartDash, GameManager.GetInstance.ePlayerState);
			Assert.True(GameManager.GetInstance.bShield);
			Assert.True(play.Me.Items.All(i => i.Amount == 0));
		}
	}

	[Fact]
	public void WingLiftsAFallAndLastDashFollowsTheEnd()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			play.Me.Items.First(i => i.ConsumeIndex == "40142002").Amount = 1;
			play.Me.Items.First(i => i.ConsumeIndex == "40142005").Amount = 1;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142002",
				"click LobbyUI/LobbyWindow/GridSelectItem/40142005", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2", "wait 3");
			Assert.Equal("40142005|", GameManager.GetInstance.GetUseItem());
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			for (int i = 0; i < 60 && GameManager.GetInstance.ePlayerState != PlayerState.LastDash; i++) play.Do("wait 0.5");
			Assert.Equal(PlayerState.LastDash, GameManager.GetInstance.ePlayerState);
		}
	}

	[Fact]
	public void TheThirdPlayAsksForAReviewAndPaysFiveRubies()
	{
		using (Play play = new Play())
		{
			play.Me.GamePlayCount = 2;
			Start(play).Do("wait 20", "send LobbyUI/GameResultWindow OnResultWindow", "wait 1");
			Assert.StartsWith("리뷰에 참여하시면 5루비를 드립니다.", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 3");
			Assert.Equal(1, play.Me.DidReview);
			Assert.Equal(35, play.Me.User.Ruby);
			Assert.Equal("리뷰 보상|X 5|", Play.Texts(Play.Box()));
		}
	}
}
