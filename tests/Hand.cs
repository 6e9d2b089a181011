using System.Linq;
using UnityEngine;

// what a player's hand does in the Host's scenes
static class Hand
{
	public static void Load(string scene, string input = "mouse")
	{
		GameScenes.InputDevice = input;
		GameScenes.Register();
		Player.LoadScene(scene);
		Player.RunFrame();
	}

	// runs frames until the condition holds
	public static void Until(System.Func<bool> condition, float seconds = 20)
	{
		for (float t = 0; !condition(); t += Time.deltaTime)
		{
			Xunit.Assert.True(t < seconds, "timed out");
			Player.RunFrame();
		}
	}

	public static GameObject Find(string name)
	{
		return Player.Objects.FirstOrDefault(g => g.name == name);
	}

	// destroys all the pawns with this tag but the one named
	public static void KeepOnly(string tag, string name)
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag).Where(g => g.name != name)) Object.Destroy(go);
		Player.RunFrame();
	}

	// aims the pawn at the target and lets go; power 1 is a full pull
	public static void Shoot(GameObject pawn, Vector3 target, float power = 1, bool touch = false)
	{
		Vector3 from = pawn.transform.position;
		Vector3 pull = from - (new Vector3(target.x, from.y, target.z) - from).normalized * (2.2f * power);
		Camera cam = Camera.main;
		Put(cam.WorldToScreenPoint(from), touch, TouchPhase.Began, true);
		Put(cam.WorldToScreenPoint(pull), touch, TouchPhase.Moved, true);
		Put(cam.WorldToScreenPoint(pull), touch, TouchPhase.Ended, false);
	}

	public static void Put(Vector3 screen, bool touch, TouchPhase phase, bool held)
	{
		if (touch) Input.SetTouch(new Vector2(screen.x, screen.y), phase);
		else
		{
			Input.mousePosition = screen;
			Input.SetMouseButton(0, held);
		}
		Player.RunFrame();
	}
}
