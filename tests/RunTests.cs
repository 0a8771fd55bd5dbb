// The run, started from the lobby's Start button and played on the HUD's buttons.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Play inside a using block, so it is disposed when the test ends. Tests
/// keep no shared fields: they use only the static helpers and command constants of this class, and
/// they read the game through GameManager.GetInstance and GameObject.Find.
/// </summary>
public class RunTests
{
	/// <summary>
	/// These are command strings for Play.Do, each "click" followed by the path of a HUD button.
	/// RunTo sends Attack once per pass of its loop.
	/// </summary>
	const string Attack = "click PanelGameUI/LeftButtonPos/ButtonAttack";
	const string Jump = "click PanelGameUI/RightButtonPos/ButtonJump";

	/// <summary>
	/// Returns the same Play, so callers can chain more Do steps after the 2.2 s wait that follows
	/// the Start click.
	/// </summary>
	static Play Start(Play play)
	{
		// This is set on the account before Login is called. Each helper and test here that starts
		// a run from the lobby does the same first.
		play.Me.User.DidTutorial = 1;
		return play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2");
	}

	/// <summary>
	/// Looked up again on every read, so it always finds the current MovePlayer. When none exists,
	/// GameObject.Find returns null and reading transform throws.
	/// </summary>
	static Transform Player { get { return GameObject.Find("MovePlayer").transform; } }

	/// <summary>
	/// The accumulated distance is kept as a secure string, then divided by 50 and truncated:
	/// 75,000 gives 1,500 m, and 74,999 gives 1,499.
	/// </summary>
	static int Meters { get { return (int)(GlobalUtil.GetSecureFloat(GameManager.GetInstance.szAccumDistance) / 50f); } }

	/// <summary>
	/// Starts with the start dash, then only attacks, every frame (the map's loop carries the runner over
	/// its gaps), until the distance is run or the condition holds.
	/// </summary>
	static void RunTo(Play play, int meters, System.Func<bool> done = null)
	{
		play.Me.User.DidTutorial = 1;
		// Unlike Start, this opens the shop tab and selects grid item 40142001 before clicking
		// Start. The loop after it has no pass limit. It ends only when Meters reaches the target,
		// when the state is Die, or when done returns true, and done is asked only if the other
		// two still allow another pass.
		play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142001", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2");
		while (Meters < meters && GameManager.GetInstance.ePlayerState != PlayerState.Die && (done == null || !done())) play.Do(Attack);
	}

	/// <summary>
	/// Path of the continue popup. AnswerTheContinue polls for it and builds its button click from
	/// it.
	/// </summary>
	const string Continue = "LobbyUI/GamePopWindow/GameContinueWindow";

	/// <summary>
	/// Runs past 1,500 m, then stops attacking until the monsters end the run and the continue is offered,
	/// and answers the offer with its button.
	/// </summary>
	static void AnswerTheContinue(Play play, string button)
	{
		RunTo(play, 1500);
		Assert.True(Meters >= 1500);
		// Waits at most 120 half-second steps, 60 s in all, and leaves as soon as the window
		// exists.
		for (int i = 0; i < 120 && GameObject.Find(Continue) == null; i++) play.Do("wait 0.5");
		// The 3 s wait lets the chosen answer take effect before the caller asserts.
		play.Do("click " + Continue + "/" + button, "wait 3");
	}

	[Fact]
	public void StartTakesATicketAndRunsOnTheMap()
	{
		using (Play play = new Play())
		{
			Start(play);
			// Start spends a play ticket, which leaves 4 on the account.
			Assert.Equal(4, play.Me.User.PlayCount);
			Assert.NotNull(GameObject.Find("BlockGroup_0"));
			// x is read now and again after one second. A gain of more than 100 units shows the
			// runner moving on the map.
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
			// The jump is pressed 1.5 s into the run. It must carry the runner above y 200 within
			// 0.3 s, and the runner must be grounded again a second later.
			Start(play).Do("wait 1.5", Jump, "wait 0.3");
			Assert.True(Player.position.y > 200f);
			play.Do("wait 1");
			Assert.True(Player.GetComponent<CharacterController>().isGrounded);
			// A jump pressed with both jumps used glides.
			play.Do(Jump, Jump, Jump, "wait 0.1");
			Assert.True(GameManager.GetInstance.bGlide);
		}
	}

	[Fact]
	public void AttackKillsAMonsterInRange()
	{
		using (Play play = new Play())
		{
			Start(play);
			// No button is pressed here. The test only waits for the kill count to rise and then
			// checks that the secure score is positive.
			Assert.True(play.Until(() => GameManager.GetInstance.nKillCount > 0));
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
			// Twenty seconds without input end the round: the state is Die, GamePlayCount is 1 and
			// the lobby shows the shop window.
			Assert.Equal(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			Assert.Equal(1, play.Me.GamePlayCount);
			Assert.NotNull(GameObject.Find("LobbyUI/LobbyWindow/ShopWindow"));
			// The first run beats a best of 0: the result window's slide ends on the new record.
			Assert.NotNull(GameObject.Find("LobbyUI/GameResultWindow/BestScore"));
		}
	}

	[Fact]
	public void TheMovingSegmentCarriesTheRunner()
	{
		using (Play play = new Play())
		{
			// A block rises, the next sinks, jump zones carry the runner over the gaps and the traps spring;
			// the runner only attacks.
			bool bRose = false, bSank = false, bTrap = false, bRandomTrap = false;
			// The flags sit outside the lambda, so a sighting stays true across later checks.
			// RunTo calls the lambda once per Attack, and it returns true only after all four have
			// been seen at some point. A block moving UP counts once its local y passes 20, and
			// one moving DOWN once it goes below -20. An active trap sprite under a parent named
			// "Trap" sets bTrap, and one under any other parent sets bRandomTrap.
			RunTo(play, 400, () =>
			{
				foreach (MoveBlock block in Object.FindObjectsOfType(typeof(MoveBlock)))
				{
					bRose |= block.moveDirectionY == MoveBlock.MoveDirection.UP && block.transform.localPosition.y > 20f;
					bSank |= block.moveDirectionY == MoveBlock.MoveDirection.DOWN && block.transform.localPosition.y < -20f;
				}
				foreach (TrapItem jet in Object.FindObjectsOfType(typeof(TrapItem)))
					if (jet.sprite.gameObject.activeSelf)
					{
						bTrap |= jet.transform.parent.name == "Trap";
						bRandomTrap |= jet.transform.parent.name != "Trap";
					}
				return bRose && bSank && bTrap && bRandomTrap;
			});
			// This holds only if all four were seen before 400 m or a death. The next line rules
			// out that the loop stopped because the runner died.
			Assert.True(bRose && bSank && bTrap && bRandomTrap);
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
		}
	}

	[Fact]
	public void PastFifteenHundredMetersAContinueCostsRubiesAndPlaysOn()
	{
		using (Play play = new Play())
		{
			// 25 is the ruby balance after OK. The state check shows that play went on instead of
			// ending.
			AnswerTheContinue(play, "ButtonOK");
			Assert.Equal(25, play.Me.User.Ruby);
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
		}
	}

	[Fact]
	public void DecliningTheContinueEndsTheRound()
	{
		using (Play play = new Play())
		{
			AnswerTheContinue(play, "ButtonCancel");
			// Cancel ends the round, so the game is counted.
			Assert.Equal(1, play.Me.GamePlayCount);
		}
	}

	[Fact]
	public void AKilledMonsterDropsAnOrbWhosePopupGoesAway()
	{
		using (Play play = new Play())
		{
			// Set before Login, so the run starts with a drop rate of 100.
			play.Me.User.OrbDropRate = 100;
			Start(play);
			Assert.True(play.Until(() => GameManager.GetInstance.nKillCount > 0));
			// The objects are searched anew on every call. The same predicate therefore first
			// waits for an AcquireOrb effect and, one second later, checks that none is left.
			System.Func<bool> popup = () => Object.FindObjectsOfType(typeof(SpriteEffect)).Cast<SpriteEffect>().Any(e => e.m_eType == SpriteEffectType.AcquireOrb);
			Assert.True(play.Until(popup));
			play.Do("wait 1");
			Assert.False(popup());
		}
	}

	[Fact]
	public void DoubleScoreDoublesAKillInTheScoreShown()
	{
		using (Play play = new Play())
		{
			Start(play);
			// First waits, with 300 passed as the limit, for double score to switch on by itself.
			Assert.True(play.Until(() => GameManager.GetInstance.bDoubleScore, 300));
			// nScore keeps the HUD score from the last poll before the next kill. If it read 1,340
			// and the label shows 1,560 after the kill, the gap of 220 passes. The check asks for
			// at least 200 because distance points added between polls also count in the label.
			int nKills = GameManager.GetInstance.nKillCount, nScore = 0;
			Assert.True(play.Until(() =>
			{
				if (GameManager.GetInstance.nKillCount > nKills) return true;
				nScore = int.Parse(GameManager.GetInstance.labelScore.text);
				return false;
			}, 200));
			Assert.True(int.Parse(GameManager.GetInstance.labelScore.text) - nScore >= 200);
		}
	}

	[Fact]
	public void ABlocksItemIsPickedUpOnTheWay()
	{
		using (Play play = new Play())
		{
			Start(play);
			Assert.True(play.Until(() => GameManager.GetInstance.bMagnet));
		}
	}

	[Fact]
	public void FuryFromAFullGaugeAndBack()
	{
		using (Play play = new Play())
		{
			// The account's fury gain fills the gauge at the first kill.
			play.Me.User.FuryGainUP = (int)GlobalValue.FuryScore;
			Start(play);
			// The state must pass through Fury and come back to Play, and the gauge must then
			// stand below full.
			Assert.True(play.Until(() => GameManager.GetInstance.ePlayerState == PlayerState.Fury));
			Assert.True(play.Until(() => GameManager.GetInstance.ePlayerState == PlayerState.Play));
			Assert.True(GameManager.GetInstance.fFuryScore < GlobalValue.FuryScore);
		}
	}

	[Fact]
	public void PauseHoldsTheRunAndReplayResumesIt()
	{
		using (Play play = new Play())
		{
			// Pause is clicked 0.5 s into the run, and x is read after another 0.5 s, so the
			// comparison starts from a halted runner.
			Start(play).Do("wait 0.5", "click PanelGameUI/ButtonPause", "wait 0.5");
			float x = Player.position.x;
			play.Do("wait 1");
			Assert.Equal(PlayerState.Pause, GameManager.GetInstance.ePlayerState);
			// This is exact float equality, so any movement during the paused second fails it.
			Assert.Equal(x, Player.position.x);
			// After Replay, 4 s are allowed for the runner to move more than 100 units past the
			// paused position.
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
			// Escape both pauses the run and opens a box. Play.Box gives that box's path, and the
			// cancel button's path is appended to it.
			Start(play).Do("wait 0.5", "key Escape", "wait 0.2");
			Assert.Equal(PlayerState.Pause, GameManager.GetInstance.ePlayerState);
			Assert.NotNull(Play.Box());
			play.Do("click " + Play.Box() + "/Buttons/ButtonOC_Cancel", "wait 0.5");
			Assert.Equal(PlayerState.Play, GameManager.GetInstance.ePlayerState);
			// Cancelling must leave the game running, not quitting.
			Assert.False(Engine.Quitting);
		}
	}

	[Fact]
	public void TheMissionIsShownAndItsRewardPaidAtTheEnd()
	{
		using (Play play = new Play())
		{
			Start(play).Do("wait 0.5");
			Assert.Equal("1,000점 넘기|", Play.Texts("PanelGameUI/Mission"));
			// 1,000 points as the HUD shows them, distance included, while the kills alone are fewer.
			Assert.True(play.Until(() => int.Parse(GameManager.GetInstance.labelScore.text) >= 1000, 200));
			// Another 0.1 s passes before the mission flag is read.
			play.Do("wait 0.1");
			Assert.True(GameManager.GetInstance.bMissionComplete);
			Assert.True(GlobalUtil.GetSecureInteger(GameManager.GetInstance.szScore) < 1000);
			// After the run ends, the result window is sent OnResultWindow by hand. Gold must then
			// be strictly above 3,800 plus the 300 reward.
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
			// Both friends' best distances are set on the server before Start. The rival label and
			// the chests then depend on 30 and 60.
			play.Server.Find("1002").User.BestDistance = 30;
			play.Server.Find("1003").User.BestDistance = 60;
			Start(play).Do("wait 0.5");
			Assert.EndsWith(" M|", Play.Texts("PanelGameUI/NextRivalDistance"));
			Assert.True(play.Until(() => Object.FindObjectsOfType(typeof(Treasure)).Cast<Treasure>().Any(t => t.bOpened)));
		}
	}

	[Fact]
	public void ChosenConsumablesStartTheRunDashingAndShielded()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			// Two grid items are chosen this time, and 2.5 s are waited instead of 2.2.
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142001",
				"click LobbyUI/LobbyWindow/GridSelectItem/40142003", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.5");
			Assert.Equal(PlayerState.StartDash, GameManager.GetInstance.ePlayerState);
			Assert.True(GameManager.GetInstance.bShield);
			// All checks every item on the account: the two chosen are used up, and no other item
			// has any left.
			Assert.True(play.Me.Items.All(i => i.Amount == 0));
		}
	}

	[Fact]
	public void DoublePetExpGivesThePetTwoAtTheEnd()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			// The account gets one of 40142006 before Login so the shop grid can select it. The 20
			// s wait covers the run and its end.
			play.Me.Items.First(i => i.ConsumeIndex == "40142006").Amount = 1;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142006", "click LobbyUI/LobbyWindow/ButtonStart", "wait 20");
			Assert.Equal(1, play.Me.GamePlayCount);
			Assert.Equal(2, play.Me.User.PetExp);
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
			// 5.2 s after the Start click, GetUseItem lists only 40142005.
			Assert.Equal("40142005|", GameManager.GetInstance.GetUseItem());
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			// Polls at most 60 half-second steps, 30 s in all, for LastDash. The next line fails
			// if it never comes.
			for (int i = 0; i < 60 && GameManager.GetInstance.ePlayerState != PlayerState.LastDash; i++) play.Do("wait 0.5");
			Assert.Equal(PlayerState.LastDash, GameManager.GetInstance.ePlayerState);
		}
	}

	[Fact]
	public void TheThirdPlayAsksForAReviewAndPaysFiveRubies()
	{
		using (Play play = new Play())
		{
			// With two earlier games, this run is the third.
			play.Me.GamePlayCount = 2;
			Start(play).Do("wait 20", "send LobbyUI/GameResultWindow OnResultWindow", "wait 1");
			// Only the start of the box text is matched.
			Assert.StartsWith("리뷰에 참여하시면 5루비를 드립니다.", Play.Texts(Play.Box()));
			play.Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 3");
			Assert.Equal(1, play.Me.DidReview);
			Assert.Equal(35, play.Me.User.Ruby);
			Assert.Equal("리뷰 보상|X 5|", Play.Texts(Play.Box()));
		}
	}
}
