// Title and login (scene 0), through the game's own code with the stand-ins.
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void LoginLoadsTheAccountIntoTheLobby()
	{
		using (Play play = new Play())
		{
			play.Run(Play.Login.Concat(new[] { "quit" }).ToArray());
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Equal("1001", UserInfoManager.GetInstance.szUid);
			// 3,000 to start, 500 for last week's rank and 300 for today's attendance.
			Assert.Equal("3,800", Play.Text("LobbyUI/LobbyWindow/InvenWindow/labelGamePoint"));
			Assert.Equal(3800, play.Server.Find("1001").User.Gold);
		}
	}
}
