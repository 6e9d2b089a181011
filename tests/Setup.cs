using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// the engine stand-in is one static scene: tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	public const int WebPort = 8781;

	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + WebPort);
		Net.ProtobufUdp.ProtobufUdpBroadcaster.BroadcastAddress = System.Net.IPAddress.Loopback;
		Net.ProtobufUdp.ProtobufUdpBroadcaster.WifiBroadcastAddress = System.Net.IPAddress.Loopback;
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
	}
}
