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
			play.Login().Do("click LobbyUI/LobbyWindow/ButtonStart", "wait 0.5");
			foreach (BoxCollider b in Object.FindObjectsOfType(typeof(BoxCollider)))
				System.Console.Error.WriteLine("BOX " + b.transform.parent.name + "/" + b.name + " trig=" + b.isTrigger + " pos=" + b.transform.position + " c=" + b.center + " s=" + b.size + " en=" + b.enabled);
			System.Console.Error.WriteLine("STATE " + GameManager.GetInstance.ePlayerState + " pos=" + GameObject.Find("MovePlayer").transform.position);
			play.Do("wait 3");
			System.Console.Error.WriteLine("STATE " + GameManager.GetInstance.ePlayerState + " pos=" + GameObject.Find("MovePlayer").transform.position);
		}
	}
}
