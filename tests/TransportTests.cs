using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class TransportTests
{
	private static ITransport Add(GameObject go, string transport)
	{
		return (ITransport)go.AddComponent(typeof(ITransport).Assembly.GetType(transport));
	}

	private static byte[] Frame(params byte[] data)
	{
		return BitConverter.GetBytes(data.Length).Concat(data).ToArray();
	}

	[Fact]
	public void HeadersTransportJoinsSplitFrameAndSplitsMergedFrames()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		List<byte[]> frames = new List<byte[]>();
		ITransport transport = null;
		Engine.Load(() => transport = Add(new GameObject("net"), "TCPIPTransportWithHeaders"));
		transport.serverCallback += f => { lock (frames) frames.Add(f); };
		transport.Connect("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		using (TcpClient peer = listener.AcceptTcpClient())
		{
			NetworkStream s = peer.GetStream();
			byte[] first = Frame(1, 2, 3, 4, 5, 6);
			s.Write(first, 0, 6);
			Thread.Sleep(200);
			s.Write(first, 6, first.Length - 6);
			Thread.Sleep(200);
			byte[] two = Frame(7).Concat(Frame(8, 9)).ToArray();
			s.Write(two, 0, two.Length);
			Assert.True(Engine.RunUntil(() => { lock (frames) return frames.Count >= 3; }, 3));
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, frames[0]);
			Assert.Equal(new byte[] { 7 }, frames[1]);
			Assert.Equal(new byte[] { 8, 9 }, frames[2]);
		}
		transport.Disconnect();
		listener.Stop();
	}

	[Fact]
	public void TestProtocolRawRoundTripOverPlainTcp()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		ITransport transport = null;
		TestProtocol protocol = null;
		Engine.Load(() => {
			GameObject go = new GameObject("net");
			transport = Add(go, "TCPIPTransport");
			protocol = (TestProtocol)go.AddComponent<TestProtocol>().SetTransport(transport);
		});
		List<byte[]> received = new List<byte[]>();
		protocol.serverCallback += i => received.Add(((ServerCallbackInfo_RawData)i).RawData);
		transport.Connect("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		using (TcpClient peer = listener.AcceptTcpClient())
		{
			Assert.True(Engine.RunUntil(() => transport.TransportStatus == ETransportStatus.ETransportStatus_Connected, 3));
			Assert.Equal(ENetError.ENET_OK, protocol.SendRaw(new byte[] { 42, 43 }));
			byte[] buffer = new byte[16];
			int n = peer.GetStream().Read(buffer, 0, buffer.Length);
			peer.GetStream().Write(buffer, 0, n);
			Assert.True(Engine.RunUntil(() => received.Count > 0, 3));
			Assert.Equal(new byte[] { 42, 43 }, received[0]);
		}
		transport.Disconnect();
		listener.Stop();
	}
}
