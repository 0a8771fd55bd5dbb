// The first run of a new account: the tutorial map, its table-driven steps and its reward.
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>Runs on until the next step's pop-up shows.</summary>
	static void NextStep(Play play)
	{
		for (int i = 0; i < 30 && GameObject.Find("TutorialUI/TutorialContents") == null; i++) play.Do("wait 0.1");
	}

	[Fact]
	public void TheTutorialRunsItsStepsOnTapsAndPaysItsReward()
	{
		using (Play play = new Play())
		{
			const string Contents = "TutorialUI/TutorialContents";
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart");
			NextStep(play);
			Assert.True(GameManager.GetInstance.bTutorial);
			Assert.Equal("공격하기|화면을 눌러 앞의 몬스터를 베어 보세요|", Play.Texts(Contents));
			Assert.Equal(PlayerState.Pause, GameManager.GetInstance.ePlayerState);
			play.Do("wait 0.6", "tap");
			NextStep(play);
			// The tap's attack killed the monster ahead.
			Assert.Equal(1, GameManager.GetInstance.nKillCount);
			Assert.Equal("점프하기|화면을 눌러 구멍을 뛰어넘으세요|", Play.Texts(Contents));
			play.Do("wait 0.6", "tap");
			NextStep(play);
			Assert.Equal("튜토리얼 완료|화면을 누르면 보상을 받습니다|", Play.Texts(Contents));
			play.Do("wait 0.6", "tap", "wait 2");
			Assert.Equal(1, play.Me.User.DidTutorial);
			Assert.Equal("튜토리얼 완료 보상!|1,500|", Play.Texts(Play.Box()));
			Assert.Equal("5,300|", Play.Texts("LobbyUI/LobbyWindow/ShopWindow/labelGamePoint"));
		}
	}
}
