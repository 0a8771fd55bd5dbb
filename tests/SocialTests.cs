// The friends, messages, invites, coupon, gacha, settings and school jobs of the lobby.
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	const string Rank = "LobbyUI/RankWindow/Panel/Grid/";

	[Fact]
	public void RankingSendsCourageOnceAndOpensAProfile()
	{
		using (Play play = new Play())
		{
			play.Login();
			Assert.Equal("친구A|12,000|", Play.Texts(Rank + "RankItem_10001"));
			Assert.Equal("러너|0|", Play.Texts(Rank + "RankItem_10003"));
			play.Do("send " + Rank + "RankItem_10001 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			Assert.True(play.Me.SentCourage.ContainsKey("1002"));
			Assert.StartsWith("1", Play.Texts(Rank + "RankItem_10001/Date"));
			// Still in its cooldown: a second tap asks nothing.
			play.Do("send " + Rank + "RankItem_10001 OnClickMessage", "wait 0.5");
			Assert.Null(Play.Box());
			// My own row moves my receive setting on.
			play.Do("send " + Rank + "RankItem_10003 OnClickMessage", "wait 0.5").Do("click " + Play.Box() + "/Buttons/ButtonYN_Yes", "wait 2");
			Assert.Equal(2, play.Me.IsPlayCountPerm);
			play.Do("send " + Rank + "RankItem_10002 OnClickStatus", "wait 1");
			Assert.Contains("친구B|", Play.Texts("LobbyUI/GamePopWindow/FriendStatusWindow"));
			Assert.Contains("5,400|", Play.Texts("LobbyUI/GamePopWindow/FriendStatusWindow"));
		}
	}
}
