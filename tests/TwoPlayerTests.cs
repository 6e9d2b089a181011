using System.Linq;
using Xunit;

// a server and a client Host on loopback, playing the two-player scenes
public class TwoPlayerTests
{
	private static void Start(HostProcess server, HostProcess client)
	{
		server.WaitFor("tRound: Player 1 turn");
		client.WaitFor("tRound: Player 1 turn");
		server.Send("wait 1.5");
	}

	[Fact]
	public void JoinStartsTheGameAndPlayerOneScoresOnBothSides()
	{
		using (HostProcess server = new HostProcess("MP", "--serve", "25111"))
		using (HostProcess client = new HostProcess("MP", "--join", "127.0.0.1:25111"))
		{
			Start(server, client);
			server.Shoot(400, 132, 0, -48);
			server.Send("wait 6");
			server.WaitFor("t1Score: P1: 100");
			client.WaitFor("t1Score: P1: 100");
			Assert.Equal(2, server.Show("player2(Clone)").Count);
		}
	}

	[Fact]
	public void FaultHandsTheTurnOverAndPlayerTwosShotGoesThroughTheServer()
	{
		using (HostProcess server = new HostProcess("MP", "--serve", "25112"))
		using (HostProcess client = new HostProcess("MP", "--join", "127.0.0.1:25112"))
		{
			Start(server, client);
			server.Shoot(334, 158, 12, 0);
			server.Send("wait 8");
			server.WaitFor("tRound: Player 2 turn");
			client.WaitFor("tRound: Player 2 turn");
			client.Send("wait 1");
			client.Shoot(400, 132, 0, -48);
			client.Send("wait 1");
			server.Send("wait 6");
			server.WaitFor("t2Score: P2: 100");
			client.WaitFor("t2Score: P2: 100");
		}
	}

	[Theory]
	[InlineData("MP", "25113")]
	[InlineData("MPBluetooth", "25116")]
	public void WinningALevelNamesPlayerOneAndMovesTheStarsOnBothSides(string scene, string port)
	{
		using (HostProcess server = new HostProcess(scene, "--serve", port))
		using (HostProcess client = new HostProcess(scene, "--join", "127.0.0.1:" + port))
		{
			Start(server, client);
			int score = 0;
			foreach (float x in new[] { 400f, 334f, 466f })
			{
				server.Shoot(x, x == 400 ? 132 : 158.6f, 0, -48);
				server.Send("wait 7");
				server.WaitFor("t1Score: P1: " + (score += 100));
			}
			server.WaitFor("tGreat: Player 1 wins");
			client.WaitFor("tGreat: Player 1 wins");
			server.WaitFor("tRound: Round 2");
			client.WaitFor("tRound: Round 2");
			server.Send("show");
			server.WaitFor("pStar1 (StarP) at (-9.0, 0.0, -5.0) shown");
			client.Send("show");
			client.WaitFor("pStar1 (StarP) at (-9.0, 0.0, -5.0) shown");
		}
	}

	[Fact]
	public void BluetoothSyncBringsTheServersPositionsToTheClient()
	{
		using (HostProcess server = new HostProcess("MPBluetooth", "--serve", "25114"))
		using (HostProcess client = new HostProcess("MPBluetooth", "--join", "127.0.0.1:25114", "--input", "mouse"))
		{
			Start(server, client);
			client.Shoot(400, 348, 0, 30);
			client.Send("wait 4");
			float[] moved = client.Show("player1(Clone)").Single(p => p[0] == 0);
			Assert.NotEqual(-4.9f, moved[2]);
			server.Send("key Menu");
			server.Send("wait 1");
			client.Send("wait 1");
			Assert.Equal(-4.9f, client.Show("player1(Clone)").Single(p => p[0] == 0)[2]);
		}
	}

	[Fact]
	public void OneSideLeavingShowsOnTheOther()
	{
		using (HostProcess server = new HostProcess("MP", "--serve", "25115"))
		using (HostProcess client = new HostProcess("MP", "--join", "127.0.0.1:25115"))
		{
			Start(server, client);
			Assert.Empty(server.Show("tDisconnect"));
			client.Send("quit");
			server.Send("wait 1");
			Assert.Single(server.Show("tDisconnect"));
		}
	}
}
