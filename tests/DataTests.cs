// The data layer: a reply that is not the one asked for reads as nothing.
using System.Text;
using Xunit;

public class DataTests
{
	[Fact]
	public void BrokenReplyGivesNull()
	{
		Assert.Null(WWWUtil.ReqConvertXML<UserInfoCollection>(Encoding.UTF8.GetBytes("<Other/>")));
	}
}
