// The data layer: the server's replies and the tables, read by the game's own code.
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void ReplyParsesIntoItsCollection()
	{
		byte[] xml = Encoding.UTF8.GetBytes("<UserInfoCollection><ResultStatus><ResultCode code=\"0000\" msg=\"\" /></ResultStatus>"
			+ "<UserInfos><UserInfo Uid=\"7\" Gold=\"120\" PlayCount=\"3\" /></UserInfos><ItemInfos><MyConsumeInfo ConsumeIndex=\"40142001\" Amount=\"2\" /></ItemInfos></UserInfoCollection>");
		UserInfoCollection reply = WWWUtil.ReqConvertXML<UserInfoCollection>(xml);
		Assert.Equal("0000", reply.ResultCode[0].code);
		Assert.Equal(120, reply.UserInfo[0].Gold);
		Assert.Equal(2, reply.ItemInfo[0].Amount);
	}

	[Fact]
	public void BrokenReplyGivesNull()
	{
		Assert.Null(WWWUtil.ReqConvertXML<UserInfoCollection>(Encoding.UTF8.GetBytes("<Other/>")));
	}

	[Fact]
	public void TableListLoadsItsTables()
	{
		Engine.Reset();
		TextAsset list = Resources.Load("Tables/TableList", typeof(TextAsset)) as TextAsset;
		TableManager.GetInstance.Load(list.text);
		GlobalText.GetInstance.Init();
		Assert.Equal("게임시작", GlobalText.GetInstance.GetMessage(3));
	}
}
