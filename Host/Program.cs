// Stands in for the Unity player: loads the scene that the first argument names, runs frames,
// and reads commands from standard input (wait N, show, quit, and the scene's own commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	// a scene's own commands: true when the line was one of them
	public static Func<string[], bool> SceneCommands = w => false;
	// network scenes run their frames at the wall clock's pace
	public static bool RealTime;

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		RemoteScene.Register();
		Player.LoadScene(args.Length > 0 ? args[0] : "Remote");
		Player.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			if (w[0] == "wait") Wait(w.Length > 1 ? float.Parse(w[1]) : 1);
			else if (w[0] == "show") Show();
			else if (!SceneCommands(w)) Console.WriteLine("unknown command: " + line);
		}
		Player.Quit();
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime)
		{
			Player.RunFrame();
			if (RealTime) Thread.Sleep((int)(Time.deltaTime * 1000));
		}
	}

	private static void Show()
	{
		foreach (string text in GUI.Drawn)
			Console.WriteLine("[gui] " + text.Replace("\n", "\n[gui] "));
	}
}
