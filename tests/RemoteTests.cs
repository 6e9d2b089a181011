using System;
using System.Collections.Generic;
using System.Linq;
using PixEngine.Network.Proto;
using Servers;
using UnityEngine;
using Xunit;

// the client as NetworkCore starts it, against the companion stand-in on loopback
public class RemoteClient : IDisposable
{
	public CompanionServer Server = new CompanionServer();
	public NetworkCore Core;
	public List<ServerCallbackInfo> Infos = new List<ServerCallbackInfo>();
	public List<ETransportStatus> Statuses = new List<ETransportStatus>();

	public RemoteClient()
	{
		Server.Start();
		Engine.Load(() => Core = new GameObject("NetworkCore").AddComponent<NetworkCore>());
		Core.protocol.serverCallback += Infos.Add;
		Core.transport.transportStatusChanged += Statuses.Add;
		Assert.True(WaitReady(), "no handshake");
	}

	public bool WaitReady()
	{
		return Engine.RunUntil(() => Core.transport.GetTransportStatus() == ETransportStatus.ETransportStatus_Ready && Statuses.LastOrDefault() == ETransportStatus.ETransportStatus_Ready);
	}

	public T Wait<T>(ECallbackActionType action) where T : ServerCallbackInfo
	{
		Assert.True(Engine.RunUntil(() => Infos.OfType<T>().Any(i => i.ActionType == action)));
		T info = Infos.OfType<T>().First(i => i.ActionType == action);
		Infos.Remove(info);
		return info;
	}

	// the client lets go first, so that its search does not hold the reply port for the next test
	public void Dispose()
	{
		Core.transport.Disconnect();
		Engine.RunUntil(() => Statuses.LastOrDefault() == ETransportStatus.ETransportStatus_None, 3);
		Engine.Load(() => {});
		Server.Stop();
	}
}

public class RemoteTests : IClassFixture<RemoteClient>
{
	private RemoteClient client;

	public RemoteTests(RemoteClient client)
	{
		this.client = client;
		client.Infos.Clear();
	}

	[Fact]
	public void FindsServerAndHandshakesToReady()
	{
		Assert.Equal(new[] { ETransportStatus.ETransportStatus_Connecting, ETransportStatus.ETransportStatus_Connected,
			ETransportStatus.ETransportStatus_Authorizing, ETransportStatus.ETransportStatus_Ready }, client.Statuses.Take(4));
	}

	[Fact]
	public void StringReplyReachesItsCallbackAndRawBytesComeBack()
	{
		string reply = null;
		client.Core.protocol.SendString("ping", r => reply = r);
		Assert.True(Engine.RunUntil(() => reply != null));
		Assert.Equal("server got: ping", reply);
		Assert.Empty(client.Infos.OfType<ServerCallbackInfo_StringData>());

		client.Core.protocol.SendRaw(new byte[] { 1, 2, 3 });
		Assert.Equal(new byte[] { 1, 2, 3 }, client.Wait<ServerCallbackInfo_RawData>(ECallbackActionType.ECallbackActionType_None).RawData);
	}

	[Fact]
	public void ClipboardSetThenAddedFromServer()
	{
		client.Core.protocol.ClipboardSet(new ClipboardInfo(new AppWindowInfo(1, "Word", "word.exe"), 3, TcpPixMessage.ClipboardContentType.Text, "c", "copied"));
		Assert.True(Engine.RunUntil(() => client.Server.Clipboard != null));
		Assert.Equal("copied", client.Server.Clipboard.ContentText);
		Assert.Equal("word.exe", client.Server.Clipboard.AppWindow.ProcessFilename);

		TcpPixMessage push = new TcpPixMessage { Request = TcpPixMessage.RequestType.ServerToClient_ClipboardAdd };
		push.Clipboard = new TcpPixMessage.ClipboardInfo { Id = 8, ContentText = "from pc", AppWindow = new TcpPixMessage.AppWindowInfo { Title = "PC" } };
		client.Server.Push(push);
		Assert.Equal("from pc", client.Wait<ServerCallbackInfo_ClipboardInfo>(ECallbackActionType.ECallbackActionType_Add).ClipboardInfo.ContentText);
	}

	[Fact]
	public void MacroAddGetListRemove()
	{
		MacroInfo macro = new MacroInfo(11, TcpPixMessage.MacroCommandType.Text, "calc", "", "calc.exe", "calc", new byte[0], 0, 0);
		client.Core.protocol.MacroAdd(new List<MacroInfo> { macro });
		Assert.True(Engine.RunUntil(() => client.Server.Macros.ContainsKey(11)));

		client.Core.protocol.MacroGetList();
		Assert.Equal("calc.exe", client.Wait<ServerCallbackInfo_MacroInfo>(ECallbackActionType.ECallbackActionType_Add).MacroInfo.Command);

		client.Core.protocol.MacroRemove(new List<MacroInfo> { macro });
		Assert.True(Engine.RunUntil(() => !client.Server.Macros.ContainsKey(11)));
	}

	[Fact]
	public void WidgetLayoutArrivesFromServer()
	{
		TcpPixMessage push = new TcpPixMessage { Request = TcpPixMessage.RequestType.ServerToClient_WidgetLayoutSet };
		push.WidgetLayout = new TcpPixMessage.WidgetLayoutInfo { Name = "Main", Layout = "a,b" };
		client.Server.Push(push);
		LayoutInfo layout = client.Wait<ServerCallbackInfo_WidgetLayoutInfo>(ECallbackActionType.ECallbackActionType_Set).WidgetLayoutInfo.LayoutConfig;
		Assert.Equal("Main", layout.Name);
		Assert.Equal("a,b", layout.Layout);
	}
}

public class RemoteReconnectTests
{
	[Fact]
	public void SearchesAgainAfterServerDropsConnection()
	{
		using (RemoteClient client = new RemoteClient())
		{
			client.Statuses.Clear();
			client.Server.Stop();
			Assert.True(Engine.RunUntil(() => client.Statuses.Contains(ETransportStatus.ETransportStatus_NotConnected)));
			client.Server = new CompanionServer();
			client.Server.Start();
			Assert.True(client.WaitReady());
		}
	}
}
