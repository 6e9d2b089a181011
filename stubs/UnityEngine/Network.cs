// Stand-in for Unity's old networking between two Host processes on this machine: a server and one
// client over TCP on 127.0.0.1. NetworkView.RPC calls the method of that name on the same view on
// All / Others; Network.Instantiate and Network.Destroy reach the other side (prefab by name);
// the server sends the client the moves of each observed view. Messages are handled at the end of a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum RPCMode { Others, All, AllBuffered }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute {}

	public class NetworkView : Behaviour
	{
		public Component observed;
		internal string viewID;
		internal Vector3 sentPosition, sentVelocity;
		internal Quaternion sentRotation;

		// a scene view is known by its path, a network-instantiated one by the id its creator gave it
		internal string ID
		{
			get
			{
				if (viewID != null) return viewID;
				string path = name;
				for (Transform t = transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
				return path;
			}
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered)
				Network.CallLocal(this, name, args);
			Network.Send(1, w => { w.Write(ID); w.Write(name); w.Write(args.Length); foreach (object a in args) Network.WriteArg(w, a); });
		}
	}

	public static class Network
	{
		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }
		public static bool isMessageQueueRunning = true;
		public static int connections { get { return stream != null ? 1 : 0; } }

		private static TcpListener listener;
		private static NetworkStream stream;
		private static BinaryWriter writer;
		private static ConcurrentQueue<byte[]> inbox = new ConcurrentQueue<byte[]>();
		private static int instantiated;

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			TcpListener server = listener = new TcpListener(IPAddress.Loopback, listenPort);
			listener.Start();
			isServer = true;
			new Thread(() =>
			{
				try { Attach(server.AcceptTcpClient()); }
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) {}
			}) { IsBackground = true }.Start();
			Console.WriteLine("[network] server on 127.0.0.1:" + listenPort);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			try
			{
				Attach(new TcpClient(IP, remotePort));
				isClient = true;
				Console.WriteLine("[network] connected to " + IP + ":" + remotePort);
				return NetworkConnectionError.NoError;
			}
			catch (SocketException)
			{
				return NetworkConnectionError.ConnectionFailed;
			}
		}

		private static void Attach(TcpClient client)
		{
			client.NoDelay = true;
			NetworkStream s = client.GetStream();
			writer = new BinaryWriter(s);
			stream = s;
			if (isServer) Console.WriteLine("[network] a client joined");
			new Thread(() => Read(s)) { IsBackground = true }.Start();
		}

		private static void Read(NetworkStream s)
		{
			BinaryReader reader = new BinaryReader(s);
			try
			{
				while (true) inbox.Enqueue(reader.ReadBytes(reader.ReadInt32()));
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) {}
			// the other side left (not this side's own Disconnect)
			if (s == stream) inbox.Enqueue(new byte[0]);
		}

		public static void SetSendingEnabled(int group, bool enabled) {}
		public static void Disconnect() { Disconnect(200); }
		public static void Disconnect(int timeout)
		{
			NetworkStream s = stream;
			stream = null;
			if (s != null) s.Socket.Close();
			if (listener != null) listener.Stop();
			listener = null;
			isServer = isClient = false;
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
			string id = (isServer ? "s" : "c") + (++instantiated);
			Name(go, id);
			Send(2, w => { w.Write(prefab.name); w.Write(id); WriteArg(w, position); WriteArg(w, rotation); });
			return go;
		}

		public static void Destroy(GameObject go)
		{
			NetworkView view = go.GetComponent<NetworkView>();
			if (view != null) Send(3, w => w.Write(view.ID));
			Object.Destroy(go);
		}

		private static void Name(GameObject go, string id)
		{
			foreach (NetworkView v in go.GetComponents<NetworkView>()) v.viewID = id;
			foreach (Transform child in go.transform.children) Name(child.gameObject, id + "/" + child.name);
		}

		internal static void CallLocal(NetworkView view, string name, object[] args)
		{
			foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
				Player.Call(b, name, args);
		}

		internal static void Send(byte type, Action<BinaryWriter> body)
		{
			if (writer == null) return;
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(type);
			body(w);
			try
			{
				lock (writer)
				{
					writer.Write((int)m.Length);
					writer.Write(m.ToArray());
					writer.Flush();
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) {}
		}

		internal static void WriteArg(BinaryWriter w, object a)
		{
			if (a is int) { w.Write('i'); w.Write((int)a); }
			else if (a is float) { w.Write('f'); w.Write((float)a); }
			else if (a is bool) { w.Write('b'); w.Write((bool)a); }
			else if (a is Vector3) { Vector3 v = (Vector3)a; w.Write('v'); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
			else if (a is Quaternion) { Quaternion q = (Quaternion)a; w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
			else { w.Write('s'); w.Write(a == null ? "" : a.ToString()); }
		}

		private static object ReadArg(BinaryReader r)
		{
			switch (r.ReadChar())
			{
				case 'i': return r.ReadInt32();
				case 'f': return r.ReadSingle();
				case 'b': return r.ReadBoolean();
				case 'v': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 'q': return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				default: return r.ReadString();
			}
		}

		private static NetworkView View(string id)
		{
			return Player.Objects.SelectMany(g => g.components.OfType<NetworkView>()).FirstOrDefault(v => v.ID == id && !v.destroyed);
		}

		// end of frame: what the other side sent, then the server's moves of observed views
		internal static void Pump()
		{
			byte[] message;
			while (isMessageQueueRunning && inbox.TryDequeue(out message))
				Handle(message);
			if (!isServer || stream == null) return;
			foreach (NetworkView v in Player.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<NetworkView>()).Where(v => v.observed != null).ToList())
			{
				Rigidbody body = v.GetComponent<Rigidbody>();
				Vector3 velocity = body != null ? body.velocity : Vector3.zero;
				if (v.transform.position == v.sentPosition && velocity == v.sentVelocity && Quaternion.Alike(v.transform.rotation, v.sentRotation)) continue;
				v.sentPosition = v.transform.position;
				v.sentRotation = v.transform.rotation;
				v.sentVelocity = velocity;
				Send(4, w => { w.Write(v.ID); WriteArg(w, v.sentPosition); WriteArg(w, v.sentRotation); WriteArg(w, velocity); });
			}
		}

		private static void Handle(byte[] message)
		{
			if (message.Length == 0)
			{
				Console.WriteLine("[network] the other side left");
				stream = null;
				writer = null;
				isClient = false;
				return;
			}
			BinaryReader r = new BinaryReader(new MemoryStream(message));
			byte type = r.ReadByte();
			string id = type == 2 ? null : r.ReadString();
			NetworkView view = id == null ? null : View(id);
			switch (type)
			{
				case 1:
					string method = r.ReadString();
					object[] args = new object[r.ReadInt32()];
					for (int i = 0; i < args.Length; i++) args[i] = ReadArg(r);
					if (view != null) CallLocal(view, method, args);
					break;
				case 2:
					GameObject prefab = Player.FindPrefab(r.ReadString());
					string newId = r.ReadString();
					Vector3 position = (Vector3)ReadArg(r);
					Quaternion rotation = (Quaternion)ReadArg(r);
					if (prefab != null) Name((GameObject)Object.Instantiate(prefab, position, rotation), newId);
					break;
				case 3:
					if (view != null) Object.Destroy(view.gameObject);
					break;
				case 4:
					if (view == null) break;
					view.transform.position = (Vector3)ReadArg(r);
					view.transform.rotation = (Quaternion)ReadArg(r);
					Rigidbody body = view.GetComponent<Rigidbody>();
					Vector3 velocity = (Vector3)ReadArg(r);
					if (body != null) body.velocity = velocity;
					break;
			}
		}
	}

	public static class MasterServer
	{
		public static void ClearHostList() {}
	}
}
