// Stand-in for the PC companion server that the remote-control client finds and drives:
// answers the UDP search on 9050 (reply to the sender's port 9051) and serves the protocol on TCP 25565,
// each message behind a 4-byte length header. It keeps the clipboard and the macros that the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PixEngine.Network.Proto;

namespace Servers
{
	public class CompanionServer
	{
		public int SearchPort = 9050, ReplyPort = 9051, TcpPort = 25565;
		public TcpPixMessage.ClipboardInfo Clipboard;
		public readonly Dictionary<uint, TcpPixMessage.MacroInfo> Macros = new Dictionary<uint, TcpPixMessage.MacroInfo>();

		private UdpClient udp;
		private TcpListener tcp;
		private readonly List<NetworkStream> clients = new List<NetworkStream>();

		public void Start()
		{
			udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, SearchPort));
			tcp = new TcpListener(IPAddress.Loopback, TcpPort);
			tcp.Start();
			new Thread(AnswerSearches) { IsBackground = true }.Start();
			new Thread(AcceptClients) { IsBackground = true }.Start();
			Print("companion: UDP " + SearchPort + ", TCP " + TcpPort);
		}

		public void Stop()
		{
			udp.Close();
			tcp.Stop();
			lock (clients)
			{
				foreach (NetworkStream s in clients) s.Socket.Close();
				clients.Clear();
			}
		}

		private void AnswerSearches()
		{
			try
			{
				while (true)
				{
					IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
					UdpPixMessage msg = UdpPixMessage.Deserialize(udp.Receive(ref from));
					if (msg.Request != UdpPixMessage.RequestType.SearchingServers) continue;
					Print("search from " + from.Address);
					byte[] reply = UdpPixMessage.SerializeToBytes(new UdpPixMessage { Request = UdpPixMessage.RequestType.ServerAuthorization });
					using (UdpClient s = new UdpClient())
						s.Send(reply, reply.Length, new IPEndPoint(from.Address, ReplyPort));
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {}
		}

		private void AcceptClients()
		{
			try
			{
				while (true)
				{
					TcpClient client = tcp.AcceptTcpClient();
					NetworkStream stream = client.GetStream();
					lock (clients) clients.Add(stream);
					Print("client connected");
					new Thread(() => Serve(stream)) { IsBackground = true }.Start();
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) {}
		}

		private void Serve(NetworkStream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			try
			{
				while (true)
					Handle(stream, TcpPixMessage.Deserialize(reader.ReadBytes(reader.ReadInt32())));
			}
			catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException) {}
			lock (clients) clients.Remove(stream);
			Print("client left");
		}

		private void Handle(NetworkStream stream, TcpPixMessage msg)
		{
			TcpPixMessage reply = null;
			switch (msg.Request)
			{
				case TcpPixMessage.RequestType.ClientToServer_Authorization:
					Print("authorization: " + msg.AuthInfo.Email + " v" + (int)msg.AuthInfo.VersionMajor + "." + (int)msg.AuthInfo.VersionMinor
						+ " screen " + msg.AuthInfo.ScreenWidth + "x" + msg.AuthInfo.ScreenHeight);
					reply = new TcpPixMessage { Request = TcpPixMessage.RequestType.ServerToClient_AuthorizationResponse };
					reply.AuthInfo = new TcpPixMessage.ServerAuthInfo { AuthState = TcpPixMessage.AuthStateType.Authorization_Accepted };
					break;
				case TcpPixMessage.RequestType.Both_IncomingRawData:
					Print("raw: " + (msg.BytesValue == null ? 0 : msg.BytesValue.Length) + " bytes, echoed");
					reply = new TcpPixMessage { Request = msg.Request, BytesValue = msg.BytesValue };
					break;
				case TcpPixMessage.RequestType.Both_IncomingStringData:
					Print("string #" + msg.RequestId + ": " + msg.StringValue);
					reply = new TcpPixMessage { Request = msg.Request, RequestId = msg.RequestId, StringValue = "server got: " + msg.StringValue };
					break;
				case TcpPixMessage.RequestType.ClientToServer_ClipboardSet:
					Clipboard = msg.Clipboard;
					Print("clipboard set: " + msg.Clipboard.ContentText);
					break;
				case TcpPixMessage.RequestType.ServerToClient_MacroAdd:
				case TcpPixMessage.RequestType.ServerToClient_MacroRemove:
					Keep(msg);
					break;
				case TcpPixMessage.RequestType.ClientToServer_MacroRun:
					foreach (var m in msg.Macro)
						Print("run macro " + m.Id + ": " + (Macros.ContainsKey(m.Id) ? Macros[m.Id].Command : m.Command));
					break;
				case TcpPixMessage.RequestType.ServerToClient_MacroGetList:
					reply = new TcpPixMessage { Request = TcpPixMessage.RequestType.ServerToClient_MacroAdd };
					lock (Macros) reply.Macro.AddRange(Macros.Values);
					Print("macro list asked: " + Names(reply.Macro));
					break;
				case TcpPixMessage.RequestType.ClientToServer_MacroGetListResponse:
					Print("client's macro list: " + Names(msg.Macro));
					break;
			}
			if (reply != null) Send(stream, reply);
		}

		private void Keep(TcpPixMessage msg)
		{
			bool add = msg.Request == TcpPixMessage.RequestType.ServerToClient_MacroAdd;
			lock (Macros)
				foreach (var m in msg.Macro)
					if (add) Macros[m.Id] = m; else Macros.Remove(m.Id);
			Print("macros " + (add ? "added: " : "removed: ") + Names(msg.Macro) + "; kept: " + Names(Macros.Values));
		}

		// the server's own side, pushed to every connected client
		public void Push(TcpPixMessage msg)
		{
			if (msg.Request == TcpPixMessage.RequestType.ServerToClient_MacroAdd || msg.Request == TcpPixMessage.RequestType.ServerToClient_MacroRemove)
				Keep(msg);
			lock (clients)
				foreach (NetworkStream s in clients) Send(s, msg);
		}

		private void Send(NetworkStream stream, TcpPixMessage msg)
		{
			byte[] data = TcpPixMessage.SerializeToBytes(msg);
			lock (stream)
			{
				stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
				stream.Write(data, 0, data.Length);
			}
		}

		private static string Names(IEnumerable<TcpPixMessage.MacroInfo> macros)
		{
			return "[" + string.Join(", ", macros.Select(m => m.Id + " " + m.Name)) + "]";
		}

		private void Print(string line)
		{
			Console.WriteLine("[companion] " + line);
		}
	}
}
