using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Inspect()
	{
		using (Play play = new Play())
		{
			play.Me.User.DidTutorial = 1;
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 2.2", "wait 0.5", "click PanelGameUI/ButtonPause", "wait 1");
			float x = GameObject.Find("MovePlayer").transform.position.x;
			System.Console.WriteLine("ST " + GameManager.GetInstance.ePlayerState + " " + x);
			play.Do("wait 1");
			System.Console.WriteLine("ST " + GameManager.GetInstance.ePlayerState + " " + GameObject.Find("MovePlayer").transform.position.x);
			play.Do("click LobbyUI/GamePauseWindow/ButtonReplay", "wait 4");
			System.Console.WriteLine("ST " + GameManager.GetInstance.ePlayerState + " " + GameObject.Find("MovePlayer").transform.position.x);
			play.Do("click PanelGameUI/ButtonPause", "wait 0.5", "click LobbyUI/GamePauseWindow/ButtonQuit", "wait 3");
			System.Console.WriteLine("ST " + GameManager.GetInstance.ePlayerState + " plays " + play.Me.GamePlayCount + " box " + Play.Texts(Play.Box()));
			play.Do("show LobbyUI/LobbyWindow");
		}
	}
}
