// The game's scenes, built in code as the Unity scenes would hold them: only the objects that the scripts
// look up, are wired to or collide with. Art is a blank placeholder. Public fields left empty are wired,
// as the scene file would, to the object of the same name (or a placeholder asset of that name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameScenes
{
	// --input: "touch" gives Classic's camera HighlightSelect (else TouchPawn); "mouse" adds HighlightSelectMouse in the two-player scenes
	public static string InputDevice;
	private static List<GameObject> built = new List<GameObject>();

	public static void Register()
	{
		Player.RegisterScene("MainMenu", () => Build(MainMenu));
		Player.RegisterScene("Loading", () => Build(() => On(Obj("Loading", null, typeof(LoadingLevel)))));
		Player.RegisterScene("Tutorial", () => Build(() => Ui("Tutorial")));
		Player.RegisterScene("Classic", () => Build(() => Classic(typeof(GameController), InputDevice == "touch" ? typeof(HighlightSelect) : typeof(TouchPawn),
			typeof(PawnControlPlayer), typeof(PawnControlEnemy), 3, "tScore", "tAttempts", "tRestart", "tRound", "tFault", "tCombo", "tNextTurn", "tGreat", "tGameOver")));
		Player.RegisterScene("TimeAttack", () => Build(() => Classic(typeof(GameControllerTA), typeof(HighlightSelectTA),
			typeof(PawnControlPlayerTA), typeof(PawnControlEnemyTA), 3, "tTimer", "tRound", "tAttempts", "tGreat", "tGameOver", "t1st", "t2nd")));
		Player.RegisterScene("TheOne", () => Build(() => Classic(typeof(GameControllerTO), typeof(HighlightSelectTO),
			typeof(PawnControlPlayerTO), typeof(PawnControlEnemyTO), 1, "tScore", "tRestart", "tRound", "tAttempts", "tCombo", "tNextTurn", "tGreat", "tGameOver", "pause", "t1st", "t2nd", "t3rd")));
		for (int i = 1; i <= 12; i++)
		{
			int level = i;
			Player.RegisterScene("Challenge_" + level, () => Build(() => Challenge(level)));
			Player.RegisterScene("Quest_" + level, () => Build(() => Quest(level)));
		}
		Player.RegisterScene("CPU_Challenge", () => Build(Battle));
		Player.RegisterScene("MP", () => Build(() => TwoPlayers(typeof(MPController), typeof(MPHighlightSelect), typeof(P1Controller), typeof(P2Controller), true)));
		Player.RegisterScene("MPBluetooth", () => Build(() => TwoPlayers(typeof(MPControllerBluetooth), typeof(MPHighlightSelectBluetooth), typeof(P1ControllerBT), typeof(P2ControllerBT), false)));
		Player.RegisterScene("FireworkCPU", () => Build(() => Firework(typeof(FireControllerCPU))));
		Player.RegisterScene("Firework", () => Build(() => Firework(typeof(FireController))));
	}

	private static void Build(Action scene)
	{
		built.Clear();
		scene();
		Wire();
		// what the scenes show only later
		foreach (GameObject go in built.Where(g => g.name == "tGameOver" || g.name == "pause" || g.name == "tDisconnect"))
			go.SetActive(false);
		foreach (GameObject go in built.Where(g => g.name == "tFault" || g.name == "tCombo" || g.name == "tDraw" || g.name == "tLose"))
			go.GetComponent<Text>().enabled = false;
	}

	public static GameObject Obj(string name, string tag, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (tag != null) go.tag = tag;
		foreach (Type t in components) go.AddComponent(t);
		built.Add(go);
		return go;
	}

	// objects start inactive while they are put together; this lets them run
	private static GameObject On(GameObject go) { go.SetActive(true); return go; }

	private static GameObject At(GameObject go, float x, float y, float z, Transform parent = null)
	{
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	// a UI element or effect: every media part a script may ask it for
	public static GameObject Ui(string name)
	{
		return On(Obj(name, null, typeof(Text), typeof(Image), typeof(Animator), typeof(Animation), typeof(AudioSource), typeof(Renderer), typeof(ParticleSystem)));
	}

	public static GameObject Pawn(string name, string tag, Type script, Transform parent = null)
	{
		GameObject go = At(Obj(name, tag, typeof(SphereCollider), typeof(Rigidbody), typeof(AudioSource), typeof(Renderer), typeof(NetworkView), script), 0, 0.5f, 0, parent);
		go.GetComponent<Rigidbody>().mass = 10;
		go.GetComponent<Rigidbody>().drag = 0.7f;
		return On(go);
	}

	private static GameObject MainCamera(params Type[] scripts)
	{
		GameObject cam = At(Obj("Main Camera", "MainCamera", new[] { typeof(Camera), typeof(AudioSource), typeof(NetworkView) }.Concat(scripts).ToArray()), 0, 12, 0);
		cam.transform.eulerAngles = new Vector3(90, 0, 0);
		cam.GetComponent<Camera>().fieldOfView = 87;
		return cam;
	}

	// the board (16 x 16, its top at y 0), the Table below it and the aiming Radar
	public static void Board(Transform radarParent = null)
	{
		GameObject board = At(On(Obj("Board", null, typeof(BoxCollider))), 0, -0.5f, 0);
		board.GetComponent<BoxCollider>().size = new Vector3(16, 1, 16);
		GameObject table = At(On(Obj("Table", "Table", typeof(BoxCollider))), 0, -3, 0);
		table.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		At(On(Obj("Radar", null, typeof(Renderer), typeof(AudioSource))), -50, 0.5f, 0, radarParent);
		Player.Prefab(Obj("FX", "FX", typeof(ParticleSystem), typeof(AudioSource)));
	}

	// the player's pawns (Player1 ..) stand in a row, the middle one at (0, 0.5, -6)
	private static void Classic(Type controller, Type input, Type playerScript, Type enemyScript, int pawns, params string[] ui)
	{
		Board();
		foreach (string name in ui.Concat(new[] { "particleFX", "starsFX" })) Ui(name);
		GameObject player = Obj("player", null);
		for (int i = 1; i <= pawns; i++) At(Pawn("Player" + i, "Player", playerScript), 3 * (i - (pawns + 1) / 2), 0.5f, -6, player.transform);
		Player.Prefab(player);
		GameObject blacks = Obj("blacks", null);
		for (int i = 1; i <= 5; i++) Pawn("Pawn" + i, "Pawn", enemyScript, blacks.transform);
		Player.Prefab(blacks);
		On(MainCamera(controller, input));
	}

	// a challenge or quest: the pawns stand in the scene, placed as the level's XmlFile entry says
	private static void Puzzle(int level, Type enemyScript)
	{
		for (int i = 1; i <= 5; i++) Pawn("Pawn" + i, "Pawn", enemyScript);
		SetCoordsXML.SetCoordsFromXML(level);
		foreach (string name in new[] { "tTurns", "tChallenge", "tFault", "tGreat", "starsFX" }) Ui(name);
	}

	private static void Challenge(int level)
	{
		GameControllerChallenge.round = level;
		GameObject player = At(Pawn("Player", "Player", typeof(PawnControlPlayerChallenge)), 0, 0.5f, -6);
		Board(player.transform);
		Puzzle(level, typeof(PawnControlEnemyChallenges));
		On(MainCamera(typeof(GameControllerChallenge), typeof(HighlightSelectChallenge)));
	}

	// the quest pieces: a button opening a door, a target working the gates, a second target turning
	// a baffle, a third one ending the round, and the flag that must not be hit
	private static void Quest(int level)
	{
		GameControllerAdv.round = level;
		Board();
		At(Pawn("Player", "Player", typeof(PawnControlPlayerAdv)), 0, 0.5f, -6);
		Puzzle(level, typeof(PawnControlEnemyAdv));
		Piece("Door", typeof(aDoor), -6, 6);
		Piece("Gates", typeof(aGates), 6, 6);
		Piece("Baffle", typeof(aBaffle), 0, 7);
		Piece("EndRound", typeof(aEndRound), 0, -7.5f);
		Trigger("Button", typeof(aButton), "Door", -6, -3);
		On(Obj("lamp", null, typeof(Light))).GetComponent<Light>().enabled = false;
		Trigger("Target", typeof(aTarget), "Gates", 6, -3);
		Trigger("BaffleTarget", typeof(aTarget), "Baffle", 6, 0);
		Trigger("EndTarget", typeof(aTarget), "EndRound", -6, 0);
		At(Pawn("Flag", "Untagged", typeof(aFlag)), 7, 0.5f, -7);
		On(MainCamera(typeof(GameControllerAdv), typeof(HighlightSelectAdv)));
	}

	private static GameObject Piece(string name, Type script, float x, float z)
	{
		GameObject go = At(Obj(name, null, typeof(BoxCollider), typeof(Animation), script), x, 0.5f, z);
		go.transform.eulerAngles = new Vector3(-90, 0, 0);
		go.GetComponent<BoxCollider>().size = new Vector3(2, 0.2f, 1);
		return On(go);
	}

	private static GameObject Trigger(string name, Type script, string control, float x, float z)
	{
		GameObject go = At(Obj(name, null, typeof(BoxCollider), typeof(Renderer), script), x, 0.5f, z);
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1, 1.5f);
		script.GetField("control").SetValue(go.GetComponent(script), built.First(b => b.name == control));
		return On(go);
	}

	private static void Battle()
	{
		Board();
		foreach (string name in new[] { "tRestart", "tRound", "tFault", "tCombo", "particleFX", "tNextTurn", "tGreat", "tDraw", "tLose", "tGameOver", "starsFX" }) Ui(name);
		On(Obj("mAudio", null, typeof(AudioSource), typeof(AudioManager)));
		GameObject player = Obj("player", null), blacks = Obj("blacks", null);
		for (int i = 1; i <= 3; i++)
		{
			Pawn("Player" + i, "Player", typeof(PlayerController), player.transform);
			Pawn("Enemy" + i, "Enemy", typeof(EnemyController), blacks.transform);
		}
		Player.Prefab(player);
		Player.Prefab(blacks);
		Stars();
		On(MainCamera(typeof(CPUGameController), typeof(CPUHighlightSelect), typeof(CPUTurn)));
	}

	// the two-player game: player1's pawns (server) and player2's (client) are spawned by SetCoordsXML;
	// over WiFi the server sends their moves (observed views), over Bluetooth both sides push and Sync corrects
	private static void TwoPlayers(Type controller, Type input, Type p1Script, Type p2Script, bool observed)
	{
		Board();
		foreach (string name in new[] { "t1Score", "t2Score", "tRound", "tDisconnect", "tFault", "tCombo", "particleFX", "starsFX", "tNextTurn", "tGreat", "tDraw", "pause" }) Ui(name);
		foreach (GameObject pawn in new[] { Player.Prefab(Pawn("player1", "Player", p1Script)), Player.Prefab(Pawn("player2", "Enemy", p2Script)) })
			if (observed) pawn.GetComponent<NetworkView>().observed = pawn.GetComponent<Rigidbody>();
		On(Obj("DisconnectButton", null, typeof(DisconnectButton)));
		Stars();
		// --input mouse adds HighlightSelectMouse (a local push of a Player pawn, beside MPController's own input)
		On(InputDevice == "mouse" ? MainCamera(controller, input, typeof(HighlightSelectMouse)) : MainCamera(controller, input));
	}

	// the rank stars beside the board: pStar1.. for the player, eStar1.. for the other side
	public static void Stars()
	{
		for (int i = 1; i <= 10; i++)
		{
			At(On(Obj("pStar" + i, "StarP", typeof(Renderer), typeof(NetworkView), typeof(StarController))), -9, 0, i - 6).GetComponent<Renderer>().enabled = false;
			At(On(Obj("eStar" + i, "StarE", typeof(Renderer), typeof(NetworkView), typeof(StarController))), 9, 0, i - 6).GetComponent<Renderer>().enabled = false;
		}
	}

	private static void Firework(Type controller)
	{
		foreach (string name in new[] { "wText", "t1Score", "t2Score" }) Ui(name);
		Player.Prefab(Obj("prefab", "FX", typeof(ParticleSystem)));
		On(MainCamera(controller));
	}

	private static void MainMenu()
	{
		On(MainCamera(typeof(DisableShadows)));
		On(Obj("Globals", null, typeof(Globals)));
		On(Obj("AudioManager", null, typeof(AudioSource), typeof(AudioManager)));
		On(Obj("Music", "Music", typeof(AudioSource), typeof(DisableMusic)));
		GameObject main = Ui("mainScreen");
		GameObject battle = On(Obj("BattleMenu", null, typeof(ButtonsBattleMode)));
		GameObject multi = On(Obj("MultiplayerMenu", null, typeof(ButtonsMultiplayer)));
		battle.SetActive(false);
		multi.SetActive(false);
		MenuController menu = On(Obj("menuController", null, typeof(MenuController))).GetComponent<MenuController>();
		menu.subScreens = new[] { battle, multi };
		On(Obj("screenAnimator", null, typeof(Animator), typeof(AnimationSwitch))).GetComponent<AnimationSwitch>().mc = menu;
		foreach (string name in new[] { "mainRoot", "battleRoot", "bContinue", "tStandard", "tDuel", "rootMain", "rootMenu", "rootWiFiDirect", "menuWifi", "menuWifiDirect", "menuBluetooth" })
			Ui(name).AddComponent<Button>();
		built.First(b => b.name == "bContinue").GetComponent<Button>().interactable = false;
		foreach (string name in new[] { "tClassic", "tBattle", "tMultiplayer" }) Ui(name).AddComponent<SwitchLanguageUI>().type = group.Menu;
		Ui("tScore").AddComponent<SwitchLanguageUI>().type = group.Misc;
		At(Ui("tComboX3"), 0, 0, 0, Ui("aComboX3").transform).AddComponent<SwitchLanguageUI>().type = group.Achievements;
		On(Obj("tTitle", null, typeof(TextMesh), typeof(SwitchLanguage3D)));
		On(Obj("Logo", null, typeof(Renderer), typeof(SwitchLanguageAnim)));
		On(Obj("Hint", null, typeof(GUITexture), typeof(SwitchLanguageGUI)));
	}

	// fills each empty public field as the scene file would: the object of the field's name, or a placeholder asset
	private static void Wire()
	{
		foreach (MonoBehaviour b in built.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(b) != null && !(f.GetValue(b) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(b) == null)) continue;
				GameObject named = built.FirstOrDefault(g => g.name == f.Name);
				if (f.FieldType == typeof(GameObject)) f.SetValue(b, named);
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && named != null) f.SetValue(b, named.GetComponent(f.FieldType));
				else if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite) || f.FieldType == typeof(Texture2D))
				{
					UnityEngine.Object asset = f.FieldType == typeof(Texture2D) ? new Texture2D(1, 1) : (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
					asset.name = f.Name;
					f.SetValue(b, asset);
				}
			}
	}
}
