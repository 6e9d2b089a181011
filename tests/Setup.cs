using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// the engine stand-in is one static scene: tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
	}
}
