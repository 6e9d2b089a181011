// Stands in for the Unity player: loads the scene that the first argument names, runs frames,
// and reads commands from standard input: what a player's hand does, wait N, show, quit,
// and the scene's own commands. Options: --input touch|mouse (which script reads the hand: GameScenes.InputDevice),
// --serve PORT, --join HOST:PORT (the two-player scenes).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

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
		GameScenes.Register();
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--input") GameScenes.InputDevice = args[i + 1];
			if (args[i] == "--serve") Serve(int.Parse(args[i + 1]));
			if (args[i] == "--join") Join(args[i + 1]);
		}
		Player.LoadScene(args.Length > 0 ? args[0] : "Remote");
		Player.RunFrame();
		// commands are typed while the frames go on: network scenes keep running in real time between them
		BlockingCollection<string> typed = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) typed.Add(l); typed.CompleteAdding(); }) { IsBackground = true }.Start();
		string line;
		while (!typed.IsCompleted)
		{
			if (!typed.TryTake(out line, RealTime ? 0 : Timeout.Infinite))
			{
				if (RealTime) Wait(Time.deltaTime);
				continue;
			}
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try
			{
				if (!Command(w) && !SceneCommands(w)) Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		Player.Quit();
	}

	// the lobby's part: the server waits for its client, then both load the two-player scene
	private static void Serve(int port)
	{
		RealTime = true;
		Network.InitializeServer(1, port, false);
		while (Network.connections == 0) Wait(Time.deltaTime);
	}

	private static void Join(string address)
	{
		RealTime = true;
		string[] hostPort = address.Split(':');
		while (Network.Connect(hostPort[0], int.Parse(hostPort[1])) != NetworkConnectionError.NoError) Thread.Sleep(200);
	}

	private static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				Wait(w.Length > 1 ? float.Parse(w[1]) : 1);
				return true;
			case "show":
				Show();
				return true;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0);
				if (w[1] != "drag") Input.SetMouseButton(0, w[1] == "down");
				Wait(Time.deltaTime);
				return true;
			case "touch":
				Input.SetTouch(new Vector2(float.Parse(w[2]), float.Parse(w[3])), w[1] == "begin" ? TouchPhase.Began : w[1] == "move" ? TouchPhase.Moved : TouchPhase.Ended);
				Wait(Time.deltaTime);
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Wait(Time.deltaTime);
				return true;
			case "click":
				Click(w[1], w[2], w.Skip(3).Select(Arg).ToArray());
				Wait(Time.deltaTime);
				return true;
		}
		return false;
	}

	private static object Arg(string s)
	{
		int i;
		float f;
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, out f)) return f;
		return s == "true" || s == "false" ? (object)(s == "true") : s;
	}

	// what a UI button or an animation event calls: a method (by its number of arguments) of the object's scripts
	// or, on a button, of the script its click is wired to; or SetActive. A button that is not interactable does nothing.
	private static void Click(string name, string method, object[] args)
	{
		GameObject go = Player.Objects.FirstOrDefault(g => g.name == name);
		if (go == null) { Console.WriteLine("no object " + name); return; }
		Button button = go.GetComponent<Button>();
		if (button != null && !button.interactable) { Console.WriteLine(name + " is not interactable"); return; }
		if (method == "SetActive") { go.SetActive((bool)args[0]); return; }
		Func<MonoBehaviour, bool> has = c => c.GetType().GetMethods().Any(m => m.Name == method && m.GetParameters().Length == args.Length);
		MonoBehaviour b = go.GetComponents<MonoBehaviour>().FirstOrDefault(has)
			?? (button == null ? null : Player.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(has));
		if (b == null) { Console.WriteLine("no method " + method + " on " + name); return; }
		Player.Call(b, method, args);
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime)
		{
			Player.RunFrame();
			if (RealTime) Thread.Sleep((int)(Time.deltaTime * 1000));
		}
	}

	// each active object: name, tag, world and screen position, rotation, what it shows or plays; what OnGUI drew
	private static void Show()
	{
		Camera cam = Camera.main;
		foreach (GameObject go in Player.Objects.Where(g => g.activeInHierarchy))
		{
			string line = "[object] " + go.name + " (" + go.tag + ") at " + go.transform.position;
			if (cam != null && go.GetComponent<Collider>() != null) line += " screen " + cam.WorldToScreenPoint(go.transform.position);
			Text text = go.GetComponent<Text>();
			if (text != null && text.text != null) line += " text \"" + text.text + "\"";
			if (text != null && !text.enabled) line += " (hidden)";
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null && mesh.text != null) line += " text \"" + mesh.text + "\"";
			Renderer renderer = go.GetComponent<Renderer>();
			if (go.GetComponent<StarController>() != null) line += renderer.enabled ? " shown" : " hidden";
			GUITexture gui = go.GetComponent<GUITexture>();
			Texture texture = gui != null ? gui.texture : renderer != null ? renderer.material.mainTexture : null;
			if (texture != null) line += " texture " + texture.name;
			Image image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) line += " sprite " + image.sprite.name + (image.enabled ? "" : " (hidden)");
			if (image != null && image.overrideSprite != null) line += " overrideSprite " + image.overrideSprite.name;
			Light light = go.GetComponent<Light>();
			if (light != null) line += light.enabled ? " light on" : " light off";
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null) line += (audio.isPlaying ? " playing" : "") + (audio.mute ? " muted" : "");
			Button button = go.GetComponent<Button>();
			if (button != null && !button.interactable) line += " not interactable";
			if (go.transform.eulerAngles != Vector3.zero) line += " turned " + go.transform.eulerAngles;
			Console.WriteLine(line);
		}
		foreach (string drawn in GUI.Drawn)
			Console.WriteLine("[gui] " + drawn.Replace("\n", "\n[gui] "));
	}
}
