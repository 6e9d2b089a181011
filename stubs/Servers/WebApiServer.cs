// Stand-in for the web API behind http://keyboardtool.example/DynamicKeyboard/api/, reached as an HTTP proxy
// (the client runs with http_proxy=http://127.0.0.1:PORT). act=sendFeedback keeps the message;
// act=getLayouts2&appName=X answers X's layouts from layouts.json, or result 0 for an app it does not know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Servers
{
	public class WebApiServer
	{
		public int Port = 8780;
		public readonly List<string> Feedback = new List<string>();

		private TcpListener listener;
		private Dictionary<string, JsonElement> layouts;

		public void Start()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "layouts.json");
			layouts = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
			Console.WriteLine("[web] API on 127.0.0.1:" + Port);
		}

		public void Stop() { listener.Stop(); }

		private void Accept()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream);
						string requestLine = reader.ReadLine() ?? "";
						while (!string.IsNullOrEmpty(reader.ReadLine())) {}
						byte[] body = Encoding.UTF8.GetBytes(Answer(requestLine));
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
						stream.Write(head, 0, head.Length);
						stream.Write(body, 0, body.Length);
					}
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {}
		}

		// "GET http://keyboardtool.example/DynamicKeyboard/api/?login=..&act=.. HTTP/1.1"
		private string Answer(string requestLine)
		{
			string[] parts = requestLine.Split(' ');
			string target = parts.Length > 1 ? parts[1] : "";
			var query = HttpUtility.ParseQueryString(target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : "");
			Console.WriteLine("[web] " + query["act"] + " from " + query["login"] + " (auth_key " + query["auth_key"] + ")");
			switch (query["act"])
			{
				case "sendFeedback":
					lock (Feedback) Feedback.Add(query["message"]);
					Console.WriteLine("[web] feedback kept: " + query["message"]);
					return "{\"result\":1}";
				case "getLayouts2":
					JsonElement found;
					if (query["appName"] != null && layouts.TryGetValue(query["appName"], out found))
						return "{\"result\":1,\"response\":" + found.GetRawText() + "}";
					return "{\"result\":0}";
			}
			return "{\"result\":0}";
		}
	}
}
