// The characters in a run: each one's skill, and the relay character taking over.
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests
{
	static Play Start(Play play, string classIndex)
	{
		play.Me.User.DidTutorial = 1;
		play.Me.User.ClassIndex = classIndex;
		play.Me.Classes.Add(classIndex);
		return play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.7");
	}

	[Fact]
	public void EachCharactersSkillKillsAMonsterAhead()
	{
		// Wind, hawks, cards and the magic circle.
		foreach (string classIndex in new[] { "11201001", "11201002", "11201003", "11201004" })
			using (Play play = new Play())
			{
				Start(play, classIndex);
				GameManager.GetInstance.OnSkill(true);
				for (int i = 0; i < 8 && GameManager.GetInstance.goodKillCombo == 0; i++) play.Do(i % 3 == 2 ? "click PanelGameUI/RightButtonPos/ButtonJump" : "wait 0", "wait 0.3");
				Assert.True(GameManager.GetInstance.goodKillCombo > 0, classIndex);
				Assert.Equal(0, GameManager.GetInstance.nKillCount);
			}
	}

	[Fact]
	public void TheRelayCharacterTakesOverAfterAFall()
	{
		using (Play play = new Play())
		{
			play.Me.User.IsRelayClass = 1;
			play.Me.User.RelayClassIndex = "11201002";
			play.Me.User.RelayWeaponIndex = "21201001";
			play.Me.Classes.Add("11201002");
			play.Me.Items.Add(new MyConsumeInfo { ConsumeIndex = "40142004", Amount = 1 });
			play.Me.User.DidTutorial = 1;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142004", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2", "wait 4");
			Assert.True(GameManager.GetInstance.bRelayState);
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			Assert.True(GameObject.Find("MovePlayer/SpriteRelayPlayer").activeSelf);
		}
	}
}
