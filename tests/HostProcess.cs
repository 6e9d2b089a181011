using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// a Host process driven as a player types at it
class HostProcess : IDisposable
{
	private Process process;
	private List<string> lines = new List<string>();

	public HostProcess(params string[] args)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in args) info.ArgumentList.Add(a);
		info.Environment["PLAYERPREFS_PATH"] = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
		process.BeginOutputReadLine();
	}

	public void Send(string line)
	{
		process.StandardInput.WriteLine(line);
		process.StandardInput.Flush();
	}

	// the first line from index `from` on that contains the text
	public int WaitFor(string text, int from = 0, double seconds = 30)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			lock (lines)
				for (int i = from; i < lines.Count; i++)
					if (lines[i].Contains(text)) return i;
			Thread.Sleep(50);
		}
		Assert.Fail("no \"" + text + "\" in:\n" + string.Join("\n", Lines.Skip(from)));
		return -1;
	}

	public string[] Lines { get { lock (lines) return lines.ToArray(); } }
	public int Count { get { lock (lines) return lines.Count; } }

	// what `show` prints of the objects with this name: their world and screen positions
	public List<float[]> Show(string name)
	{
		int from = Count;
		Send("show");
		int end = WaitFor("[object] Main Camera", from);
		Regex row = new Regex(@"^\[object\] " + Regex.Escape(name) + @" \(.*\) at \((.*?), (.*?), (.*?)\)(?: screen \((.*?), (.*?), .*?\))?");
		return Lines.Skip(from).Take(end - from + 40).Select(l => row.Match(l)).Where(m => m.Success)
			.Select(m => m.Groups.Cast<Group>().Skip(1).Where(g => g.Success).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray()).ToList();
	}

	// presses on the pawn at a screen point and pulls by (dx, dy) pixels
	public void Shoot(float x, float y, float dx, float dy)
	{
		Send("mouse down " + x + " " + y);
		Send("mouse drag " + (x + dx) + " " + (y + dy));
		Send("mouse up " + (x + dx) + " " + (y + dy));
	}

	public void Dispose()
	{
		try { Send("quit"); } catch (IOException) {}
		if (!process.WaitForExit(5000)) process.Kill();
	}
}
