// Stand-in for the web API behind https://keyboardtool.example/DynamicKeyboard/api/, reached as an HTTPS proxy
// (the client runs with https_proxy=http://127.0.0.1:PORT): it answers the CONNECT tunnel itself, with a certificate
// for keyboardtool.example that it makes once beside the build and has this user trust; plain http is refused.
// act=sendFeedback keeps the message; act=getLayouts2&appName=X answers X's layouts from layouts.json,
// or result 0 for an app it does not know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
		private X509Certificate2 certificate;

		public void Start()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "layouts.json");
			layouts = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
			certificate = Certificate();
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
			Console.WriteLine("[web] API on 127.0.0.1:" + Port);
		}

		public void Stop() { listener.Stop(); }

		// a certificate for the API's host alone (not a CA), trusted by this user as `dotnet dev-certs https --trust` does;
		// each one has a name of its own (OU), or the trust store would check it against another build's
		private static X509Certificate2 Certificate()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "keyboardtool.pfx");
			if (!File.Exists(file))
			{
				CertificateRequest request = new CertificateRequest("CN=keyboardtool.example, OU=" + Guid.NewGuid().ToString("N"), RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
				names.AddDnsName("keyboardtool.example");
				request.CertificateExtensions.Add(names.Build());
				request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
				File.WriteAllBytes(file, request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5)).Export(X509ContentType.Pfx));
			}
			X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(file, null);
			using (X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
			{
				store.Open(OpenFlags.ReadWrite);
				store.Add(X509CertificateLoader.LoadCertificate(certificate.RawData));
			}
			return certificate;
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						try
						{
							NetworkStream tunnel = client.GetStream();
							StreamReader reader = new StreamReader(tunnel);
							string connect = reader.ReadLine() ?? "";
							while (!string.IsNullOrEmpty(reader.ReadLine())) {}
							if (!connect.StartsWith("CONNECT "))
							{
								Console.WriteLine("[web] refused, not over https: " + connect);
								continue;
							}
							byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
							tunnel.Write(established, 0, established.Length);
							SslStream stream = new SslStream(tunnel);
							stream.AuthenticateAsServer(certificate);
							reader = new StreamReader(stream);
							string requestLine = reader.ReadLine() ?? "";
							while (!string.IsNullOrEmpty(reader.ReadLine())) {}
							byte[] body = Encoding.UTF8.GetBytes(Answer(requestLine));
							byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
							stream.Write(head, 0, head.Length);
							stream.Write(body, 0, body.Length);
							stream.Close();
						}
						catch (Exception e) when (e is IOException || e is AuthenticationException)
						{
							Console.WriteLine("[web] " + e.Message);
						}
					}
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) {}
		}

		// "GET /DynamicKeyboard/api/?login=..&act=.. HTTP/1.1"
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
