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
		if (!play.Me.Classes.Contains(classIndex)) play.Me.Classes.Add(classIndex);
		return play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.7");
	}

	static bool SkillEffectShows()
	{
		return Object.FindObjectsOfType(typeof(SpriteEffect)).Cast<SpriteEffect>().Any(e => e.m_eType == SpriteEffectType.BodySkillEffect);
	}

	[Fact]
	public void EachCharactersSkillKillsAMonsterAhead()
	{
		// Wind, hawks, cards and the magic circle: the bonus of a one-kill combo.
		foreach (string classIndex in new[] { "11201001", "11201002", "11201003", "11201004" })
			using (Play play = new Play())
			{
				play.Server.Seed.GameData.ComboBonusData[0].Combo = 1;
				play.Server.Seed.GameData.ComboBonusData[0].ComboBonus = 3;
				Start(play, classIndex);
				Assert.True(play.Until(SkillEffectShows), classIndex);
				// The skill kills on its own: the combo grows past the player's kills.
				Assert.True(play.Until(() => GameManager.GetInstance.goodKillCombo > GameManager.GetInstance.nKillCount), classIndex);
				// The body effect's clip gives it back to the pool.
				play.Do("wait 1");
				Assert.False(SkillEffectShows(), classIndex);
			}
	}

	[Fact]
	public void TheRelayCharacterTakesOverAfterAFall()
	{
		using (Play play = new Play())
		{
			play.Me.Classes.Add("11201002");
			play.Me.Items.First(i => i.ConsumeIndex == "40142004").Amount = 1;
			play.Me.User.DidTutorial = 1;
			// Nakoruru, chosen in the character list, relays.
			play.Login().Do("send LobbyUI/PopWindow OnClickBuyCharacter", "wait 2", "click LobbyUI/PopWindow/Panel/Grid/PopItem_3", "send LobbyUI/PopWindow OnPopWindowRelay", "wait 2");
			play.Do("click LobbyUI/LobbyWindow/ButtonShop", "wait 1", "click LobbyUI/LobbyWindow/GridSelectItem/40142004", "click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2", "wait 4");
			Assert.True(GameManager.GetInstance.bRelayState);
			// She jumps three times, as her store entry says.
			Assert.Equal(3, GameManager.GetInstance.nJumpMaxCount);
			Assert.NotEqual(PlayerState.Die, GameManager.GetInstance.ePlayerState);
			Assert.True(GameObject.Find("MovePlayer/SpriteRelayPlayer").activeSelf);
		}
	}

	[Fact]
	public void ThePetFollowsAndShoots()
	{
		using (Play play = new Play())
		{
			// A pet that fires every second without fail.
			play.Me.User.LaunchCheckFrequency = 1;
			play.Me.User.LaunchExerRate = 100;
			Start(play, "11201001");
			// A shot readies beside the pet, then flies on ahead of it.
			Assert.True(play.Until(() => Object.FindObjectsOfType(typeof(PetBullet)).Cast<PetBullet>().Any(b => b.transform.position.x > GameObject.Find("MovePet").transform.position.x + 150f), 60));
			Assert.True(Mathf.Abs(GameObject.Find("MovePet").transform.position.x - GameObject.Find("MovePlayer").transform.position.x) < 300f);
		}
	}

	[Fact]
	public void AHelperButtonSummonsMaiWhoThrowsAndLeaves()
	{
		using (Play play = new Play())
		{
			Start(play, "11201001").Do("click PanelGameUI/HelperPanel/HelperButton1");
			bool bCame = false;
			for (int i = 0; i < 40 && !(bCame && GameObject.Find("MoveHelper1") == null); i++)
			{
				play.Do(i % 3 == 2 ? "click PanelGameUI/RightButtonPos/ButtonJump" : "wait 0", "wait 0.3");
				bCame |= GameObject.Find("MoveHelper1") != null;
			}
			Assert.True(bCame);
			Assert.Null(GameObject.Find("MoveHelper1"));
			Assert.True(GameManager.GetInstance.goodKillCombo > 0);
			// The kills' effects have gone back to the pool.
			Assert.DoesNotContain(Object.FindObjectsOfType(typeof(SpriteEffect)).Cast<SpriteEffect>(), e => e.m_eType == SpriteEffectType.EnemyDeath);
		}
	}
}
