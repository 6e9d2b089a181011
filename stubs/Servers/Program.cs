// Stand-in servers for the remote-control client: the PC companion (UDP 9050/9051, TCP 25565) and the web API
// (HTTPS proxy on 127.0.0.1, port 8780 or the first argument). Typed commands push the companion's side:
//   layout NAME TEXT | clipboard add ID TEXT | clipboard remove ID | macro add ID NAME COMMAND | macro remove ID | macro list | quit
using System;
using PixEngine.Network.Proto;

namespace Servers
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			CompanionServer companion = new CompanionServer();
			WebApiServer web = new WebApiServer();
			if (args.Length > 0) web.Port = int.Parse(args[0]);
			companion.Start();
			web.Start();
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
				TcpPixMessage msg = Command(w);
				if (msg != null) companion.Push(msg);
				else if (w.Length > 0) Console.WriteLine("unknown command: " + line);
			}
			companion.Stop();
			web.Stop();
		}

		private static TcpPixMessage Command(string[] w)
		{
			TcpPixMessage msg = new TcpPixMessage();
			string cmd = string.Join(" ", w, 0, Math.Min(2, w.Length));
			if (cmd.StartsWith("layout") && w.Length >= 2)
			{
				msg.Request = TcpPixMessage.RequestType.ServerToClient_WidgetLayoutSet;
				msg.WidgetLayout = new TcpPixMessage.WidgetLayoutInfo { Name = w[1], Layout = string.Join(" ", w, 2, w.Length - 2) };
			}
			else if ((cmd == "clipboard add" || cmd == "clipboard remove") && w.Length >= 3)
			{
				msg.Request = w[1] == "add" ? TcpPixMessage.RequestType.ServerToClient_ClipboardAdd : TcpPixMessage.RequestType.ServerToClient_ClipboardRemove;
				msg.Clipboard = new TcpPixMessage.ClipboardInfo { Id = uint.Parse(w[2]), ContentType = TcpPixMessage.ClipboardContentType.Text, Caption = "PC", ContentText = w.Length > 3 ? w[3] : "" };
				msg.Clipboard.AppWindow = new TcpPixMessage.AppWindowInfo { Title = "PC", ProcessFilename = "" };
			}
			else if ((cmd == "macro add" || cmd == "macro remove") && w.Length >= 3)
			{
				msg.Request = w[1] == "add" ? TcpPixMessage.RequestType.ServerToClient_MacroAdd : TcpPixMessage.RequestType.ServerToClient_MacroRemove;
				string[] rest = w.Length > 3 ? w[3].Split(' ', 2) : new string[0];
				msg.Macro.Add(new TcpPixMessage.MacroInfo { Id = uint.Parse(w[2]), Name = rest.Length > 0 ? rest[0] : "", Command = rest.Length > 1 ? rest[1] : "", Icon = new byte[0] });
			}
			else if (cmd == "macro list")
				msg.Request = TcpPixMessage.RequestType.ServerToClient_MacroGetList;
			else
				return null;
			return msg;
		}
	}
}
