/*
 * Builds the client's network stack on one GameObject and defines the model types it exchanges
 * with the server. NetworkCore stacks a length-prefixed TCP transport under a UDP server-search
 * proxy, a Unity-thread proxy and a protobuf protocol, then calls Connect on the outermost layer.
 * The ServerCallbackInfo classes pair a callback type tag and an action type with one payload
 * each. MacroInfo, ClipboardInfo, WidgetLayoutInfo and AppWindowInfo convert to and from their
 * TcpPixMessage protobuf counterparts, and their single-object Deserialize methods return null on
 * null input or on any exception. TestProtocol is a minimal protocol that forwards raw bytes in
 * both directions.
 */
using System;
using System.Collections.Generic;
using	UnityEngine;
using System.Net.Sockets;
using Net;
using Net.ProtobufUdp;
using PixEngine.Network.Proto;

// the start of the remote-control client: the transport stack with the protocol on top
public class NetworkCore : MonoBehaviour
{
	/// <summary>
	/// Outermost layer of the stack built in Awake; the protocol is attached to it and Start
	/// connects through it.
	/// </summary>
	public	ITransport	transport;
	public	IProtocol	protocol;

	/// <summary>
	/// Order matters: each layer is handed the one created just before it through SetTransport, so
	/// the protocol sits on the Unity-thread proxy, which wraps the search proxy, which wraps the
	/// TCP transport. Doing this in Awake makes both fields exist before any Start method,
	/// including this component's, uses them.
	/// </summary>
	void Awake()
	{
		ITransport tcp = gameObject.AddComponent<TCPIPTransportWithHeaders>();
		// The search proxy later calls Connect on this TCP transport with the discovered server as
		// "address:port".
		ITransport search = gameObject.AddComponent<UDPAutomaticServerSearcherTransportProxy>().SetTransport(tcp);
		transport = gameObject.AddComponent<UnityThreadTransportProxy>().SetTransport(search);
		protocol = gameObject.AddComponent<ProtobufProtocol>().SetTransport(transport);
	}

	void Start()
	{
		// The search proxy's Connect ignores its host argument and starts UDP discovery instead,
		// so no address is needed here; the TCP address comes from the server's reply.
		transport.Connect("");
	}
}

/// <summary>
/// Base for messages handed to protocol callbacks: a type tag that tells which subclass payload to
/// read, plus an action type. Both are fixed at construction and read-only.
/// </summary>
public class ServerCallbackInfo
{
	/// <summary>
	/// Without an explicit action the type is ECallbackActionType_None, which is what the raw and
	/// string subclasses get.
	/// </summary>
	public ServerCallbackInfo(EServerCallbackInfoType serverCallbackInfoType)
	{
		_serverCallbackInfoType = serverCallbackInfoType;
		_actionType = ECallbackActionType.ECallbackActionType_None;
	}
	public ServerCallbackInfo(EServerCallbackInfoType serverCallbackInfoType, ECallbackActionType actionType)
	{
		_serverCallbackInfoType = serverCallbackInfoType;
		_actionType = actionType;
	}
	
	private EServerCallbackInfoType _serverCallbackInfoType;
	public EServerCallbackInfoType ServerCallbackInfoType
	{
		get
		{
			return _serverCallbackInfoType;
		}
	}

	private ECallbackActionType _actionType;
	public ECallbackActionType ActionType
	{
		get
		{
			return _actionType;
		}
	}
}


/// <summary>
/// Carries the received bytes unparsed; the array is stored as given, not copied.
/// </summary>
public class ServerCallbackInfo_RawData : ServerCallbackInfo
{
	public	ServerCallbackInfo_RawData(byte[] RawData) : base(EServerCallbackInfoType.EServerCallbackInfoType_Raw)
	{
		_rawData = RawData;
	}

	private byte[] _rawData;
	public byte[] RawData
	{
		get
		{
			return _rawData;
		}
	}
}

public class ServerCallbackInfo_StringData : ServerCallbackInfo
{
	public	ServerCallbackInfo_StringData(string stringData) : base(EServerCallbackInfoType.EServerCallbackInfoType_String)
	{
		_stringData = stringData;
	}
	
	private string _stringData;
	public string StringData
	{
		get
		{
			return _stringData;
		}
	}
}

/// <summary>
/// The macro, clipboard and widget-layout subclasses take their action type from the caller, unlike
/// the raw and string ones.
/// </summary>
public class ServerCallbackInfo_MacroInfo : ServerCallbackInfo
{
	public	ServerCallbackInfo_MacroInfo(MacroInfo macroInfo, ECallbackActionType actionType) : base(EServerCallbackInfoType.EServerCallbackInfoType_MacroInfo, actionType)
	{
		_macroInfo = macroInfo;
	}
	
	private MacroInfo _macroInfo;
	public MacroInfo MacroInfo
	{
		get
		{
			return _macroInfo;
		}
	}
}

public class ServerCallbackInfo_ClipboardInfo : ServerCallbackInfo
{
	public	ServerCallbackInfo_ClipboardInfo(ClipboardInfo clipboardInfo, ECallbackActionType actionType) : base(EServerCallbackInfoType.EServerCallbackInfoType_ClipboardInfo, actionType)
	{
		_clipboardInfo = clipboardInfo;
	}
	
	private ClipboardInfo _clipboardInfo;
	public ClipboardInfo ClipboardInfo
	{
		get
		{
			return _clipboardInfo;
		}
	}
}

public class ServerCallbackInfo_WidgetLayoutInfo : ServerCallbackInfo
{
	public	ServerCallbackInfo_WidgetLayoutInfo(WidgetLayoutInfo widgetLayoutInfo, ECallbackActionType actionType) : base(EServerCallbackInfoType.EServerCallbackInfoType_WidgetLayoutInfo, actionType)
	{
		_widgetLayoutInfo = widgetLayoutInfo;
	}
	
	private WidgetLayoutInfo _widgetLayoutInfo;
	public WidgetLayoutInfo WidgetLayoutInfo
	{
		get
		{
			return _widgetLayoutInfo;
		}
	}
}

/// <summary>
/// Client copy of a protobuf macro record plus a Texture2D decoded from its icon bytes.
/// </summary>
public class MacroInfo
{
	public MacroInfo(uint id, PixEngine.Network.Proto.TcpPixMessage.MacroCommandType commandType, string name, string desc, string command, string caption, byte[] icon, uint iconWidth, uint iconHeight)
	{
		Id = id;
		CommandType = commandType;
		Name = name;
		Desc = desc;
		Command = command;
		Caption = caption;
		Icon = icon;
		IconWidth = iconWidth;
		IconHeight = iconHeight;
		
		// The texture is created at the sent size, but Texture2D.LoadImage resizes it to the
		// decoded image; because it creates a Unity texture, construction has to happen on Unity's
		// main thread.
		Texture = new Texture2D((int)iconWidth, (int)iconHeight);
		Texture.LoadImage(Icon);
	}
		
	/// <summary>
	/// Returns null for null input and for any exception during construction, such as a failed
	/// texture creation, so callers must check the result.
	/// </summary>
	public static	MacroInfo	Deserialize(PixEngine.Network.Proto.TcpPixMessage.MacroInfo proto)
	{
		if (proto == null) return null;
		
		try
		{
			return new MacroInfo(proto.Id, proto.CommandType, proto.Name, proto.Desc, proto.Command, proto.Caption, proto.Icon, proto.IconWidth, proto.IconHeight);
		}
		catch (Exception)
		{}
		
		return null;
	}
	
	/// <summary>
	/// Copies every field except Texture; Icon is the same array, not a copy. A null macroInfo
	/// throws NullReferenceException.
	/// </summary>
	public static	PixEngine.Network.Proto.TcpPixMessage.MacroInfo	Serialize(MacroInfo macroInfo)
	{
		PixEngine.Network.Proto.TcpPixMessage.MacroInfo	proto = new PixEngine.Network.Proto.TcpPixMessage.MacroInfo();
		proto.Id = macroInfo.Id;
		proto.CommandType = macroInfo.CommandType;
		proto.Name = macroInfo.Name;
		proto.Desc = macroInfo.Desc;
		proto.Command = macroInfo.Command;
		proto.Caption = macroInfo.Caption;
		proto.Icon = macroInfo.Icon;
		proto.IconWidth = macroInfo.IconWidth;
		proto.IconHeight = macroInfo.IconHeight;
		return proto;
	}
	
	/// <summary>
	/// Encodes one macro record by itself; a null input gives an empty array rather than an
	/// exception.
	/// </summary>
	public static	byte[]	SerializeToBytes(MacroInfo macroInfo)
	{
		if (macroInfo == null) return new byte[0];
		PixEngine.Network.Proto.TcpPixMessage.MacroInfo proto = Serialize(macroInfo);
		
		if (proto == null) return new byte[0];
		
		return PixEngine.Network.Proto.TcpPixMessage.MacroInfo.SerializeToBytes(proto);
	}
	/// <summary>
	/// Wraps the macros into one TcpPixMessage with request Both_IncomingRawData, in list order,
	/// which is the form Deserialize(byte[]) reads back. A null list or a null element throws.
	/// </summary>
	public static	byte[]	SerializeToBytes(List<MacroInfo> macroInfoList)
	{
		PixEngine.Network.Proto.TcpPixMessage	msg = new PixEngine.Network.Proto.TcpPixMessage();
		msg.Request = PixEngine.Network.Proto.TcpPixMessage.RequestType.Both_IncomingRawData;
		msg.Macro = new List<PixEngine.Network.Proto.TcpPixMessage.MacroInfo>();
		
		foreach (MacroInfo macroInfo in macroInfoList)
		{
			PixEngine.Network.Proto.TcpPixMessage.MacroInfo proto = Serialize(macroInfo);
			msg.Macro.Add(proto);
		}
		
		return PixEngine.Network.Proto.TcpPixMessage.SerializeToBytes(msg);
	}
	
	/// <summary>
	/// Never returns null: a message that fails to parse or has no Macro list gives an empty list,
	/// and an entry that fails to convert is skipped. E.g. three records whose second fails to
	/// convert give a list of the first and third.
	/// </summary>
	public static	List<MacroInfo>	Deserialize(byte[] Data)
	{
		List<MacroInfo>	l = new List<MacroInfo>();
		
		try
		{
			PixEngine.Network.Proto.TcpPixMessage	msg = PixEngine.Network.Proto.TcpPixMessage.Deserialize(Data);
			
			foreach (PixEngine.Network.Proto.TcpPixMessage.MacroInfo proto in msg.Macro)
			{
				MacroInfo macroInfo = Deserialize(proto);
				if (macroInfo != null)
					l.Add(macroInfo);
			}
		}
		catch (Exception)
		{
			
		}
		
		return l;
	}
	
	public uint		Id;
	public PixEngine.Network.Proto.TcpPixMessage.MacroCommandType		CommandType;
	public string	Name;
	public string	Desc;
	public string	Command;
	public string	Caption;
	
	/// <summary>
	/// Icon keeps the encoded bytes for re-serialization; Texture is derived from them once in the
	/// constructor and does not follow later changes to Icon.
	/// </summary>
	public byte[]					Icon;
	public uint						IconWidth;
	public uint						IconHeight;
	public UnityEngine.Texture2D	Texture;
}


/// <summary>
/// Clipboard entry tied to an application window, with text and image content fields tagged by
/// ContentType and a Texture2D built from the image bytes.
/// </summary>
public class ClipboardInfo
{
	public ClipboardInfo(AppWindowInfo windowInfo,
	                     uint id,
	                     PixEngine.Network.Proto.TcpPixMessage.ClipboardContentType contentType,
	                     string caption = "",
	                     string contentText = "",
	                     byte[] contentImage = null,
	                     uint contentImageWidth = 0,
	                     uint contentImageHeight = 0)
	{
		WindowInfo = windowInfo;
		Id = id;
		ContentType = contentType;
		Caption = caption;
		ContentText = contentText;
		ContentImage = contentImage;
		ContentImageWidth = contentImageWidth;
		ContentImageHeight = contentImageHeight;
		
		// The texture is created even without image data; LoadImage runs only when image bytes are
		// present and then resizes it to the decoded image.
		Texture = new Texture2D((int)ContentImageWidth, (int)ContentImageHeight);
		if (contentImage != null)
			Texture.LoadImage(ContentImage);
	}
	
	/// <summary>
	/// Null text and image are replaced on the incoming proto itself, so the caller's object is
	/// modified; the empty image array is non-null and therefore reaches LoadImage. A null
	/// AppWindow yields a null WindowInfo, and any exception yields null.
	/// </summary>
	public static	ClipboardInfo	Deserialize(PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo proto)
	{
		if (proto == null) return null;
		
		try
		{
			if (proto.ContentText == null) proto.ContentText = "";
			if (proto.ContentImage == null) proto.ContentImage = new byte[0];
			
			return new ClipboardInfo(AppWindowInfo.Deserialize(proto.AppWindow),
			                         proto.Id,
			                         proto.ContentType,
			                         proto.Caption,
			                         proto.ContentText,
			                         proto.ContentImage,
			                         proto.ContentImageWidth,
			                         proto.ContentImageHeight);
		}
		catch (Exception)
		{}
		
		return null;
	}
	
	/// <summary>
	/// Requires a non-null WindowInfo, since AppWindowInfo.Serialize reads its fields; Texture is
	/// not sent.
	/// </summary>
	public static	PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo	Serialize(ClipboardInfo clipboard)
	{
		PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo	proto = new PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo();
		
		proto.AppWindow = AppWindowInfo.Serialize(clipboard.WindowInfo);
		proto.Id = clipboard.Id;
		proto.ContentType = clipboard.ContentType;
		proto.Caption = clipboard.Caption;
		proto.ContentText = clipboard.ContentText;
		proto.ContentImage = clipboard.ContentImage;
		proto.ContentImageWidth = clipboard.ContentImageWidth;
		proto.ContentImageHeight = clipboard.ContentImageHeight;
		
		return proto;
	}

	public AppWindowInfo					WindowInfo;
	
	public uint										Id;
	public PixEngine.Network.Proto.TcpPixMessage.ClipboardContentType	ContentType;
	public string									Caption;
	
	public string				ContentText;

	public byte[]				ContentImage;
	public uint					ContentImageWidth;
	public uint					ContentImageHeight;
	public UnityEngine.Texture2D	Texture;
}

/// <summary>
/// Thin wrapper over LayoutInfo, which converts itself to and from the same WidgetLayoutInfo proto;
/// a conversion exception makes Deserialize return null.
/// </summary>
public class WidgetLayoutInfo
{
	public	WidgetLayoutInfo(LayoutInfo layoutConfig)
	{
		LayoutConfig = layoutConfig;
	}
	
	public static	WidgetLayoutInfo	Deserialize(PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo proto)
	{
		if (proto == null) return null;
		
		try
		{
			return new WidgetLayoutInfo(LayoutInfo.Deserialize(proto));
		}
		catch (Exception)
		{}
		
		return null;
	}
	
	public static	PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo	Serialize(WidgetLayoutInfo info)
	{
		PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo	proto = LayoutInfo.Serialize(info.LayoutConfig);
		return proto;
	}
	
	public LayoutInfo				LayoutConfig;
}

public class	AppWindowInfo
{
	public	AppWindowInfo(uint appId, string title, string processFilename)
	{
		AppId = appId;
		Title = title;
		ProcessFilename = processFilename;
	}
	
	public uint	AppId;
	public string Title;
	public	string	ProcessFilename;
	
	/// <summary>
	/// Only ProcessFilename is normalised, and in place on the proto: null becomes an empty string,
	/// while a null Title is kept.
	/// </summary>
	public static	AppWindowInfo	Deserialize(PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo proto)
	{
		if (proto == null) return null;
		
		try
		{
			if (proto.ProcessFilename == null) proto.ProcessFilename = "";
			return new AppWindowInfo(proto.AppId, proto.Title, proto.ProcessFilename);
		}
		catch (Exception)
		{}
		
		return null;
	}
	
	public static	PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo	Serialize(AppWindowInfo windowInfo)
	{
		PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo proto = new PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo();
		proto.AppId = windowInfo.AppId;
		proto.ProcessFilename = windowInfo.ProcessFilename;
		proto.Title = windowInfo.Title;
		return proto;
	}
}

/// <summary>
/// Minimal protocol: outgoing raw bytes go straight to the transport and every incoming buffer is
/// passed on as raw data; string requests are not supported.
/// </summary>
public class	TestProtocol : IProtocol
{
	public override ENetError		SendRaw(byte[] raw)
	{
		return transport.Send(raw);
	}
	
	/// <summary>
	/// Always fails with ENET_ERROR and never calls the callback.
	/// </summary>
	public override ENetError		SendString(string arg, System.Action<string> callback)
	{
		return ENetError.ENET_ERROR;
	}
	
	protected override void			OnServerCallback(byte[] arg)
	{
		// Without a registered callback incoming data is dropped.
		if (serverCallback != null)
		{
			serverCallback(new ServerCallbackInfo_RawData(arg));
		}
	}
}
