// Stand-in for Unity's old networking (Network, NetworkView RPCs, Network.Instantiate, MasterServer).
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute {}

	public class NetworkView : Behaviour
	{
		public Component observed;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer))
				Network.CallLocal(this, name, args);
			Network.Send(this, name, mode, args);
		}
	}

	public static class Network
	{
		public static bool isServer { get; internal set; }
		public static bool isClient { get; internal set; }
		public static bool isMessageQueueRunning = true;

		public static void SetSendingEnabled(int group, bool enabled) {}
		public static void Disconnect() { Disconnect(200); }
		public static void Disconnect(int timeout) { isServer = isClient = false; }

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			return Object.Instantiate(prefab, position, rotation);
		}

		public static void Destroy(GameObject go) { Object.Destroy(go); }

		internal static void CallLocal(NetworkView view, string name, object[] args)
		{
			foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
				Player.Call(b, name, args);
		}

		internal static void Send(NetworkView view, string name, RPCMode mode, object[] args) {}
	}

	public static class MasterServer
	{
		public static void ClearHostList() {}
	}
}
