using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace PixEngine.Network.Proto
{
	// the static calls of the generated messages; the wire format is protobuf-net's
	public abstract class PixMessage<T> where T : PixMessage<T>, new()
	{
		public static byte[] SerializeToBytes(T instance)
		{
			using (var stream = new MemoryStream())
			{
				Serialize(stream, instance);
				return stream.ToArray();
			}
		}

		public static T Deserialize(byte[] buffer)
		{
			using (var stream = new MemoryStream(buffer))
				return Deserialize(stream, new T());
		}

		public static T Deserialize(Stream stream, T instance)
		{
			return ProtoBuf.Serializer.Merge(stream, instance);
		}

		public static void Serialize(Stream stream, T instance)
		{
			ProtoBuf.Serializer.Serialize(stream, instance);
		}
	}

	[ProtoContract]
	public class UdpPixMessage : PixMessage<UdpPixMessage>
	{
		public enum RequestType
		{
			SearchingServers = 0,
			ServerAuthorization = 1,
		}

		[ProtoContract]
		public class ServerInfo : PixMessage<ServerInfo> {}

		[ProtoMember(1)] public RequestType Request;
	}

	[ProtoContract]
	public class TcpPixMessage : PixMessage<TcpPixMessage>
	{
		public enum RequestType
		{
			ClientToServer_Authorization = 0,
			ServerToClient_AuthorizationResponse = 1,
			Both_IncomingRawData = 2,
			Both_IncomingStringData = 3,
			ServerToClient_WidgetLayoutSet = 4,
			ClientToServer_ClipboardSet = 5,
			ServerToClient_ClipboardAdd = 6,
			ServerToClient_ClipboardRemove = 7,
			ServerToClient_MacroAdd = 8,
			ServerToClient_MacroRemove = 9,
			ServerToClient_MacroGetList = 10,
			ClientToServer_MacroGetListResponse = 11,
			ClientToServer_MacroRun = 12,
		}

		public enum MacroCommandType
		{
			Keys = 0,
			Text = 1,
		}

		public enum ClipboardContentType
		{
			Text = 0,
			Image = 1,
		}

		public enum AuthStateType
		{
			Authorization_Request = 0,
			Authorization_Accepted = 1,
		}

		public enum CurrentVersionMajor
		{
			VersionMajor = 1,
		}

		public enum CurrentVersionMinor
		{
			VersionMinor = 0,
		}

		[ProtoContract]
		public class ServerAuthInfo : PixMessage<ServerAuthInfo>
		{
			[ProtoMember(1)] public CurrentVersionMajor VersionMajor;
			[ProtoMember(2)] public CurrentVersionMinor VersionMinor;
			[ProtoMember(3)] public string Login;
			[ProtoMember(4)] public string Password;
			[ProtoMember(5)] public AuthStateType AuthState;
			[ProtoMember(6)] public string Email;
			[ProtoMember(7)] public uint ScreenWidth;
			[ProtoMember(8)] public uint ScreenHeight;
			[ProtoMember(9)] public uint ScreenDPI;
		}

		[ProtoContract]
		public class MacroInfo : PixMessage<MacroInfo>
		{
			[ProtoMember(1)] public uint Id;
			[ProtoMember(2)] public MacroCommandType CommandType;
			[ProtoMember(3)] public string Name;
			[ProtoMember(4)] public string Desc;
			[ProtoMember(5)] public string Command;
			[ProtoMember(6)] public string Caption;
			[ProtoMember(7)] public byte[] Icon;
			[ProtoMember(8)] public uint IconWidth;
			[ProtoMember(9)] public uint IconHeight;
		}

		[ProtoContract]
		public class AppWindowInfo : PixMessage<AppWindowInfo>
		{
			[ProtoMember(1)] public uint AppId;
			[ProtoMember(2)] public string Title;
			[ProtoMember(3)] public string ProcessFilename;
		}

		[ProtoContract]
		public class ClipboardInfo : PixMessage<ClipboardInfo>
		{
			[ProtoMember(1)] public AppWindowInfo AppWindow;
			[ProtoMember(2)] public uint Id;
			[ProtoMember(3)] public ClipboardContentType ContentType;
			[ProtoMember(4)] public string Caption;
			[ProtoMember(5)] public string ContentText;
			[ProtoMember(6)] public byte[] ContentImage;
			[ProtoMember(7)] public uint ContentImageWidth;
			[ProtoMember(8)] public uint ContentImageHeight;
		}

		[ProtoContract]
		public class WidgetLayoutInfo : PixMessage<WidgetLayoutInfo>
		{
			[ProtoMember(1)] public string Name;
			[ProtoMember(2)] public string Layout;
		}

		[ProtoContract] public class KeyboardLayoutInfo : PixMessage<KeyboardLayoutInfo> {}
		[ProtoContract] public class SystemInfo : PixMessage<SystemInfo> {}
		[ProtoContract] public class ProcessInfo : PixMessage<ProcessInfo> {}
		[ProtoContract] public class MixerInfo : PixMessage<MixerInfo> {}
		[ProtoContract] public class Vector3f : PixMessage<Vector3f> {}
		[ProtoContract] public class Quaternion : PixMessage<Quaternion> {}
		[ProtoContract] public class OptionsInfo : PixMessage<OptionsInfo> {}
		[ProtoContract] public class ControlElementsInfo : PixMessage<ControlElementsInfo> {}
		[ProtoContract] public class WidgetInfo : PixMessage<WidgetInfo> {}

		[ProtoMember(1)] public RequestType Request;
		[ProtoMember(2)] public uint RequestId;
		[ProtoMember(3)] public byte[] BytesValue;
		[ProtoMember(4)] public string StringValue;
		[ProtoMember(5)] public ServerAuthInfo AuthInfo;
		[ProtoMember(6)] public WidgetLayoutInfo WidgetLayout;
		[ProtoMember(7)] public ClipboardInfo Clipboard;
		[ProtoMember(8)] public List<MacroInfo> Macro = new List<MacroInfo>();
	}
}
