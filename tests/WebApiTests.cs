using Servers;
using Xunit;

public class WebApiTests
{
	[Fact]
	public void GetLayoutsKnownUnknownAndWithoutServer()
	{
		WebApiServer server = new WebApiServer { Port = Setup.WebPort };
		server.Start();
		SimpleJSON.JSONNode layouts = RemoteApiServer.GetLayouts("photoshop");
		Assert.Contains("\"Layers\"", layouts.ToString());
		Assert.Null(RemoteApiServer.GetLayouts("unknownapp"));

		RemoteApiServer.SendFeedback("nice game");
		Assert.Equal(new[] { "nice game" }, server.Feedback);
		server.Stop();

		Assert.Null(RemoteApiServer.GetLayouts("photoshop"));
	}
}
