using System;
using System.Threading;
using UnityEngine;

// runs the engine stand-in's frames for a test
static class Engine
{
	public static void Load(Action build)
	{
		Player.RegisterScene("Test", build);
		Player.LoadScene("Test");
	}

	// frames at the wall clock's pace until the condition holds
	public static bool RunUntil(Func<bool> condition, float seconds = 8)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end) return false;
			Player.RunFrame();
			Thread.Sleep(5);
		}
		return true;
	}
}
