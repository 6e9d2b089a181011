// The Remote scene: one GameObject with NetworkCore and MobileLogger, and commands that call the client's members.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Net.ProtobufUdp;
using PixEngine.Network.Proto;
using UnityEngine;

public static class RemoteScene
{
	private static NetworkCore core;
	private static List<MacroInfo> macros = new List<MacroInfo>();

	public static void Register()
	{
		Player.RegisterScene("Remote", Build);
	}

	private static void Build()
	{
		ProtobufUdpBroadcaster.BroadcastAddress = IPAddress.Loopback;
		ProtobufUdpBroadcaster.WifiBroadcastAddress = IPAddress.Loopback;
		Program.RealTime = true;
		GameObject go = new GameObject("NetworkCore");
		core = go.AddComponent<NetworkCore>();
		go.AddComponent<MobileLogger>();
		core.transport.transportStatusChanged += status => Console.WriteLine("[status] " + status);
		core.protocol.serverCallback += Print;
		Program.SceneCommands = Command;
	}

	private static void Print(ServerCallbackInfo info)
	{
		string text = info.ServerCallbackInfoType + " " + info.ActionType;
		if (info is ServerCallbackInfo_RawData)
			text += ": " + Encoding.UTF8.GetString(((ServerCallbackInfo_RawData)info).RawData ?? new byte[0]);
		if (info is ServerCallbackInfo_StringData)
			text += ": " + ((ServerCallbackInfo_StringData)info).StringData;
		if (info is ServerCallbackInfo_ClipboardInfo)
		{
			ClipboardInfo clip = ((ServerCallbackInfo_ClipboardInfo)info).ClipboardInfo;
			text += ": " + clip.Id + " " + clip.ContentText;
		}
		if (info is ServerCallbackInfo_WidgetLayoutInfo)
		{
			LayoutInfo layout = ((ServerCallbackInfo_WidgetLayoutInfo)info).WidgetLayoutInfo.LayoutConfig;
			text += ": " + layout.Name + " = " + layout.Layout;
		}
		MacroInfo macro = info is ServerCallbackInfo_MacroInfo ? ((ServerCallbackInfo_MacroInfo)info).MacroInfo : null;
		if (macro != null)
		{
			text += ": " + macro.Id + " " + macro.Name + " (" + macro.Command + ")";
			macros.RemoveAll(m => m.Id == macro.Id);
			if (info.ActionType == ECallbackActionType.ECallbackActionType_Add) macros.Add(macro);
		}
		Console.WriteLine("[callback] " + text);
	}

	private static bool Command(string[] w)
	{
		string rest = string.Join(" ", w.Skip(1));
		IProtocol protocol = core.protocol;
		switch (w[0])
		{
			case "string":
				protocol.SendString(rest, reply => Console.WriteLine("[reply] " + reply));
				return true;
			case "raw":
				protocol.SendRaw(Encoding.UTF8.GetBytes(rest));
				return true;
			case "clipboard":
				protocol.ClipboardSet(new ClipboardInfo(new AppWindowInfo(0, "Host", "host"), 1, TcpPixMessage.ClipboardContentType.Text, "Host", rest));
				return true;
			case "macro":
				return Macro(protocol, w);
			case "feedback":
				RemoteApiServer.SendFeedback(rest);
				return true;
			case "layouts":
				SimpleJSON.JSONNode layouts = RemoteApiServer.GetLayouts(rest);
				Console.WriteLine("[layouts] " + (layouts == null ? "null" : layouts.ToString()));
				return true;
			case "account":
				Console.WriteLine("[account] " + AndroidAccountManager.GetAndroidAccount());
				return true;
			case "save":
				Console.WriteLine("[storage] " + StorageManager.SaveData(w[1], string.Join(" ", w.Skip(2))));
				return true;
			case "load":
				Console.WriteLine("[storage] " + StorageManager.LoadStringData(w[1]));
				return true;
			case "savebytes":
				Console.WriteLine("[storage] " + StorageManager.SaveData(w[1], w.Skip(2).Select(byte.Parse).ToArray()));
				return true;
			case "loadbytes":
				Console.WriteLine("[storage] " + string.Join(" ", StorageManager.LoadByteData(w[1])));
				return true;
		}
		return false;
	}

	// macro add ID NAME COMMAND | macro remove ID | macro run ID | macro list | macro send
	private static bool Macro(IProtocol protocol, string[] w)
	{
		List<MacroInfo> chosen = w.Length > 2 ? macros.Where(m => m.Id.ToString() == w[2]).ToList() : macros;
		switch (w.Length > 1 ? w[1] : "")
		{
			case "add":
				MacroInfo macro = new MacroInfo(uint.Parse(w[2]), TcpPixMessage.MacroCommandType.Text, w[3], "", string.Join(" ", w.Skip(4)), w[3], new byte[0], 0, 0);
				macros.RemoveAll(m => m.Id == macro.Id);
				macros.Add(macro);
				protocol.MacroAdd(new List<MacroInfo> { macro });
				return true;
			case "remove":
				protocol.MacroRemove(chosen);
				macros.RemoveAll(chosen.Contains);
				return true;
			case "run":
				protocol.MacroRun(chosen);
				return true;
			case "list":
				protocol.MacroGetList();
				return true;
			case "send":
				protocol.MacroSendList(macros);
				return true;
		}
		return false;
	}
}
