/*
 * Runs a two-player networked turn match on Unity's legacy networking, with public static flags
 * (collisions, move counts, turns, levels) shared with the piece and selection scripts. On the
 * client, Start waits a second and then calls the StartGame RPC on every peer; StartGame resets
 * state, has the server lay out both sides from XML, and gives player 1 the first turn. Update on
 * the server waits until startCalc is true and both move counts are zero, then runs PreCalc and
 * Calc. Calc decides whether the turn continues, passes on a fault, or ends the round, and signals
 * the outcome through the PlayAnimation, NextLevel or EndRound RPCs. Sync asks every piece to
 * start syncing after each of these changes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MPControllerBluetooth : MonoBehaviour
{
	/// <summary>
	/// Only the value 1 lets Update start PreCalc; any other value skips the turn resolution.
	/// </summary>
	[NonSerialized]
	public static int logicNum = 1;

	/// <summary>
	/// PreCalc reads both collide flags to decide faults, and every turn outcome clears them.
	/// </summary>
	[NonSerialized]
	public static bool p1Collide;

	[NonSerialized]
	public static bool p2Collide;

	[NonSerialized]
	public static bool pawnSelected;

	[NonSerialized]
	public static bool gameOver;

	[NonSerialized]
	public static bool startGame;

	[NonSerialized]
	public static bool p1Fault;

	[NonSerialized]
	public static bool p2Fault;

	/// <summary>
	/// At most one of p1Turn and p2Turn is set by the turn hand-offs here; Calc and PreCalc judge
	/// only the side whose flag is true.
	/// </summary>
	[NonSerialized]
	public static bool p1Turn;

	[NonSerialized]
	public static bool p2Turn;

	[NonSerialized]
	public static bool nextTurn;

	[NonSerialized]
	public static bool startCalc;

	/// <summary>
	/// SetScore1P and SetScore2P add to the scores, and EndGame copies them into MPController
	/// before the scene changes.
	/// </summary>
	[NonSerialized]
	public static int p1Score;

	[NonSerialized]
	public static int p2Score;

	[NonSerialized]
	public static int maxCombo;

	/// <summary>
	/// Resolution waits until both move counts read zero; Update checks this, and PreCalc checks it
	/// again after its delay.
	/// </summary>
	[NonSerialized]
	public static int p1MoveCount;

	[NonSerialized]
	public static int p2MoveCount;

	/// <summary>
	/// These piece counts are taken from the tagged object arrays in StartGame and EndRound, and
	/// Calc compares them with zero.
	/// </summary>
	[NonSerialized]
	public static int p1Count;

	[NonSerialized]
	public static int p2Count;

	/// <summary>
	/// Levels start at 1. Calc raises the level of the side left with no pieces, and NextLevel ends
	/// the game once either level passes 10.
	/// </summary>
	[NonSerialized]
	public static int p1Level = 1;

	[NonSerialized]
	public static int p2Level = 1;

	[NonSerialized]
	public static int round = 1;

	/// <summary>
	/// These pieces are found by the tags "Player" and "Enemy". Sync and EndRound iterate over
	/// them, so they must be filled before either runs.
	/// </summary>
	private GameObject[] p1Array;

	private GameObject[] p2Array;

	private GameObject[] p1Stars;

	private GameObject[] p2Stars;

	public UnityEngine.UI.Text t1Score;

	public UnityEngine.UI.Text t2Score;

	public UnityEngine.UI.Text tRound;

	public GameObject tDisconnect;

	public UnityEngine.UI.Text tFault;

	public UnityEngine.UI.Text tCombo;

	public GameObject particleFX;

	public ParticleSystem starsFX;

	public GameObject tNextTurn;

	public UnityEngine.UI.Text tGreat;

	public GameObject tDraw;

	public GameObject player1;

	public GameObject player2;

	public GameObject pause;

	private GameObject goPlayer1;

	private GameObject goPlayer2;

	private GameObject bMusic;

	/// <summary>
	/// While true, Calc skips both the normal turn branches and the level-up branches; EndRound
	/// clears it.
	/// </summary>
	private bool draw;

	private string p1ScoreString;

	private string p2ScoreString;

	private string roundString;

	private string comboString;

	private string superCombo;

	private string start1P;

	private string start2P;

	/// <summary>
	/// Guards against Update starting a second resolution while one is pending. It is cleared by
	/// Calc, by PreCalc's early exit, by PlayAnimation 3 and 4, and by NextLevel.
	/// </summary>
	private bool isCalc;

	private bool isPause;

	private bool endGame;

	private bool disconnect;

	/// <summary>
	/// Set in Start only on the server; it gates the resolution in Update and the fault rules in
	/// PreCalc.
	/// </summary>
	private bool mainServer;

	private MPHighlightSelectBluetooth MPScript;

	private GameObject btManager;

	private string player1Fail;

	private string player2Fail;

	private string player1Win;

	private string player2Win;

	public virtual void Awake()
	{
		if (PlayerPrefs.GetInt("Shadows_ON") == 1)
		{
			Camera.main.renderingPath = RenderingPath.Forward;
		}
		if (PlayerPrefs.GetInt("FX_OFF") == 1)
		{
			AudioListener.pause = true;
		}
		bMusic = GameObject.FindGameObjectWithTag("Music");
	}

	public virtual IEnumerator Start()
	{
		// The server only records its role here. The client turns its camera 180 degrees about y,
		// and after one second starts the game on every peer, itself included.
		if (Network.isServer)
		{
			mainServer = true;
		}
		else
		{
			Vector3 angles = Camera.main.transform.localEulerAngles;
			angles.y = -180;
			Camera.main.transform.localEulerAngles = angles;
			yield return new WaitForSeconds(1);
			GetComponent<NetworkView>().RPC("StartGame", RPCMode.All);
		}
	}

	[RPC]
	public virtual IEnumerator StartGame()
	{
		// Resumes handling of incoming network messages and turns on sending for group 0 before
		// any state is set up.
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
		MPScript = (MPHighlightSelectBluetooth)Camera.main.GetComponent(typeof(MPHighlightSelectBluetooth));
		p1Stars = GameObject.FindGameObjectsWithTag("StarP");
		p2Stars = GameObject.FindGameObjectsWithTag("StarE");
		string lang = null;
		// Russian systems get "ru" strings; every other language falls back to "en".
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			lang = "ru";
		}
		else
		{
			lang = "en";
		}
		p1ScoreString = Localization.SwitchLang("Misc", "t1Score", lang);
		p2ScoreString = Localization.SwitchLang("Misc", "t2Score", lang);
		roundString = Localization.SwitchLang("Misc", "tRound", lang);
		start1P = Localization.SwitchLang("Misc", "t1PTurn", lang);
		start2P = Localization.SwitchLang("Misc", "t2PTurn", lang);
		comboString = Localization.SwitchLang("Misc", "tCombo", lang);
		superCombo = Localization.SwitchLang("Misc", "tSuperCombo", lang);
		player1Fail = Localization.SwitchLang("Misc", "tPlayer1Fail", lang);
		player2Fail = Localization.SwitchLang("Misc", "tPlayer2Fail", lang);
		player1Win = Localization.SwitchLang("Misc", "tPlayer1Win", lang);
		player2Win = Localization.SwitchLang("Misc", "tPlayer2Win", lang);
		p1Score = 0;
		p2Score = 0;
		nextTurn = false;
		maxCombo = 0;
		p1MoveCount = 0;
		p2MoveCount = 0;
		startCalc = false;
		p1Collide = false;
		p2Collide = false;
		p1Turn = false;
		p2Turn = false;
		draw = false;
		p1Level = 1;
		p2Level = 1;
		round = 1;
		// Only the server calls SetCoordsFromXML, for both sides at their current levels.
		if (mainServer)
		{
			SetCoordsXML.SetCoordsFromXML(p1Level, player1, "Player");
			SetCoordsXML.SetCoordsFromXML(p2Level, player2, "Enemy");
		}
		tRound.text = roundString + round;
		tRound.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// Sends the current opposing level to each star object through its SetRank RPC.
		ObserveP1();
		ObserveP2();
		yield return new WaitForSeconds(1);
		MPScript.enabled = true;
		p1Fault = false;
		p2Fault = false;
		p1Turn = true;
		p2Turn = false;
		nextTurn = true;
		startGame = true;
		startCalc = false;
		tRound.text = start1P;
		particleFX.GetComponent<ParticleSystem>().Play();
		particleFX.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		tRound.gameObject.SetActive(false);
		// The pieces are collected only after the waits above, and the counts are derived from
		// these arrays.
		p1Array = GameObject.FindGameObjectsWithTag("Player");
		p2Array = GameObject.FindGameObjectsWithTag("Enemy");
		p1Count = p1Array.Length;
		p2Count = p2Array.Length;
	}

	public virtual void Update()
	{
		t1Score.text = p1ScoreString + p1Score;
		t2Score.text = p2ScoreString + p2Score;
		// Resolution starts only on the server, only when requested, when none is already running,
		// and once nothing is moving. Selection is disabled first, so no new move begins during
		// resolution.
		if (mainServer && startCalc && !isCalc && p1MoveCount == 0 && p2MoveCount == 0)
		{
			MPScript.enabled = false;
			isCalc = true;
			startCalc = false;
			// A combo of one or less is not announced.
			if (maxCombo > 1)
			{
				GetComponent<NetworkView>().RPC("ComboCheck", RPCMode.All, maxCombo);
			}
			maxCombo = 0;
			if (logicNum == 1)
			{
				StartCoroutine_Auto(PreCalc());
			}
			startCalc = false;
		}
		// Escape toggles pause unless the game has disconnected or ended. Unpausing turns audio
		// back on only when the FX_OFF preference is 0.
		if (Input.GetKeyDown(KeyCode.Escape) && !disconnect && !endGame)
		{
			if (isPause)
			{
				pause.SetActive(false);
				if (PlayerPrefs.GetInt("FX_OFF") == 0)
				{
					AudioListener.pause = false;
				}
				isPause = false;
			}
			else
			{
				pause.SetActive(true);
				AudioListener.pause = true;
				isPause = true;
			}
		}
		// Once endGame is set, Escape resets both levels and returns to MainMenu.
		if (Input.GetKeyDown(KeyCode.Escape) && endGame)
		{
			p2Level = 1;
			p1Level = 1;
			Application.LoadLevel("MainMenu");
		}
	}

	[RPC]
	public virtual void ComboCheck(int mCombo)
	{
		// 2 shows green, 3 cyan, 4 yellow, and 5 or more shows the super-combo text in red. A
		// value below 2 keeps the previous text, but the label is still shown and animated.
		if (mCombo == 2)
		{
			tCombo.text = comboString + " x2";
			tCombo.color = Color.green;
		}
		if (mCombo == 3)
		{
			tCombo.text = comboString + " x3";
			tCombo.color = Color.cyan;
		}
		if (mCombo == 4)
		{
			tCombo.text = comboString + " x4";
			tCombo.color = Color.yellow;
		}
		if (mCombo >= 5)
		{
			tCombo.text = superCombo;
			tCombo.color = Color.red;
		}
		tCombo.enabled = true;
		tCombo.GetComponent<Animator>().Play("ComboAnimation");
	}

	public virtual IEnumerator PreCalc()
	{
		yield return new WaitForSeconds(0.5f);
		// If anything started moving during the half-second wait, isCalc is cleared so that Update
		// retries once movement stops.
		if (p1MoveCount != 0 || p2MoveCount != 0)
		{
			isCalc = false;
			yield break;
		}
		Sync();
		if (mainServer)
		{
			// The side whose turn it is faults when its collide flag is set or the other side's
			// flag is not. For example, p1Turn with p1Collide false and p2Collide true gives no
			// fault.
			if (p2Turn && (p2Collide || !p1Collide))
			{
				p2Fault = true;
			}
			if (p1Turn && (p1Collide || !p2Collide))
			{
				p1Fault = true;
			}
		}
		Calc(p1Fault, p2Fault, p1Count, p2Count);
	}

	/// <summary>
	/// Calc decides what happens when both sides have emptied, when both still have pieces, or when
	/// exactly one side is empty.
	/// </summary>
	public virtual void Calc(bool p1F, bool p2F, int p1Length, int p2Length)
	{
		if (p2Length <= 0 && p1Length <= 0)
		{
			draw = true;
			startGame = false;
			GetComponent<NetworkView>().RPC("PlayAnimation", RPCMode.All, 1);
			// The next round starts with the side that was not on turn. p2Turn is checked last, so
			// it wins if both flags are set. For example, p1Turn means lead = 2.
			int lead = 1;
			if (p1Turn)
			{
				lead = 2;
			}
			if (p2Turn)
			{
				lead = 1;
			}
			p1Turn = false;
			if (Network.isServer)
			{
				GetComponent<NetworkView>().RPC("EndRound", RPCMode.All, lead);
			}
			isCalc = false;
			startCalc = false;
		}
		else
		{
			// With pieces left on both sides and no fault, the same player keeps the turn.
			// Random.Range(0, 4) returns 0 to 3, so the texture offset is 0, 0.2, 0.4 or 0.6.
			if (p1Length > 0 && p2Length > 0 && !draw)
			{
				int randTex;
				if (!p1F && p1Turn)
				{
					randTex = UnityEngine.Random.Range(0, 4);
					Vector2 mainTextureOffset = tNextTurn.GetComponent<Renderer>().material.mainTextureOffset;
					mainTextureOffset.y = 0.2f * randTex;
					tNextTurn.GetComponent<Renderer>().material.mainTextureOffset = mainTextureOffset;
					particleFX.GetComponent<ParticleSystem>().Play();
					tNextTurn.GetComponent<Animation>().Play();
					particleFX.GetComponent<AudioSource>().Play();
					p2Collide = false;
					p1Collide = false;
					nextTurn = true;
					MPScript.enabled = true;
					isCalc = false;
					startCalc = false;
					Sync();
					return;
				}
				else if (!p2F && p2Turn)
				{
					randTex = UnityEngine.Random.Range(0, 4);
					Vector2 mainTextureOffset = tNextTurn.GetComponent<Renderer>().material.mainTextureOffset;
					mainTextureOffset.y = 0.2f * randTex;
					tNextTurn.GetComponent<Renderer>().material.mainTextureOffset = mainTextureOffset;
					// In the player 2 branch, the effects are sent only to the other peer through
					// PlayAnimation 2, which also sets nextTurn there.
					GetComponent<NetworkView>().RPC("PlayAnimation", RPCMode.Others, 2);
					p2Collide = false;
					p1Collide = false;
					MPScript.enabled = true;
					isCalc = false;
					startCalc = false;
					Sync();
					return;
				}
				else if (p1F)
				{
					GetComponent<NetworkView>().RPC("PlayAnimation", RPCMode.All, 3);
					return;
				}
				else if (p2F)
				{
					GetComponent<NetworkView>().RPC("PlayAnimation", RPCMode.All, 4);
					return;
				}
			}
			// When one side is empty, that side's level goes up by one and is buffered to all
			// peers through NextLevel.
			if (p2Length == 0 && p1Length > 0 && startGame && !draw)
			{
				p2Level++;
				GetComponent<NetworkView>().RPC("NextLevel", RPCMode.AllBuffered, 2, p2Level);
			}
			if (p1Length == 0 && p2Length > 0 && startGame && !draw)
			{
				p1Level++;
				GetComponent<NetworkView>().RPC("NextLevel", RPCMode.AllBuffered, 1, p1Level);
			}
			isCalc = false;
			startCalc = false;
		}
	}

	/// <summary>
	/// Removes every piece, has the server lay out the next levels, and re-collects pieces and
	/// counts after the waits. The turn is then handed to team 1 or team 2 and selection is
	/// re-enabled.
	/// </summary>
	[RPC]
	public virtual IEnumerator EndRound(int team)
	{
		yield return new WaitForSeconds(1);
		for (int i = 0; i < p1Array.Length; i++)
		{
			Network.Destroy(p1Array[i]);
		}
		for (int j = 0; j < p2Array.Length; j++)
		{
			Network.Destroy(p2Array[j]);
		}
		yield return new WaitForSeconds(0.5f);
		if (Network.isServer)
		{
			SetCoordsXML.SetCoordsFromXML(p1Level, player1, "Player");
			SetCoordsXML.SetCoordsFromXML(p2Level, player2, "Enemy");
		}
		round++;
		tRound.text = roundString + round;
		tRound.gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		p1Array = GameObject.FindGameObjectsWithTag("Player");
		p2Array = GameObject.FindGameObjectsWithTag("Enemy");
		maxCombo = 0;
		yield return new WaitForSeconds(1);
		Sync();
		p1Count = p1Array.Length;
		p2Count = p2Array.Length;
		p1MoveCount = 0;
		p2Collide = false;
		p1Collide = false;
		p2Fault = false;
		p1Fault = false;
		startCalc = false;
		if (team == 1)
		{
			tRound.text = start1P;
		}
		if (team == 2)
		{
			tRound.text = start2P;
		}
		startGame = true;
		draw = false;
		particleFX.GetComponent<ParticleSystem>().Play();
		particleFX.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		Sync();
		tRound.gameObject.SetActive(false);
		if (team == 1)
		{
			p1Turn = true;
			p2Turn = false;
		}
		if (team == 2)
		{
			p1Turn = false;
			p2Turn = true;
		}
		nextTurn = true;
		MPScript.enabled = true;
	}

	public virtual void OnApplicationQuit()
	{
		// Tells the other peer to run Disconnect when this application quits.
		GetComponent<NetworkView>().RPC("Disconnect", RPCMode.Others);
	}

	[RPC]
	public virtual IEnumerator PlayAnimation(int num)
	{
		if (num == 1)
		{
			tDraw.GetComponent<Animator>().Play("DrawAnimation");
			tDraw.GetComponent<AudioSource>().Play();
		}
		else if (num == 2)
		{
			particleFX.GetComponent<ParticleSystem>().Play();
			tNextTurn.GetComponent<Animation>().Play();
			particleFX.GetComponent<AudioSource>().Play();
			nextTurn = true;
		}
		else if (num == 3)
		{
			tFault.enabled = true;
			tFault.text = player1Fail;
			tFault.GetComponent<Animator>().Play("DrawAnimation");
			tFault.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1.2f);
			p2Collide = false;
			p1Collide = false;
			p1Fault = false;
			tRound.text = start2P;
			tRound.gameObject.SetActive(true);
			Sync();
			yield return new WaitForSeconds(1);
			p1Turn = false;
			p2Turn = true;
			nextTurn = true;
			MPScript.enabled = true;
			tRound.gameObject.SetActive(false);
			isCalc = false;
		}
		else if (num == 4)
		{
			tFault.enabled = true;
			tFault.text = player2Fail;
			tFault.GetComponent<Animator>().Play("DrawAnimation");
			tFault.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1.2f);
			p2Fault = false;
			p2Collide = false;
			p1Collide = false;
			tRound.text = start1P;
			tRound.gameObject.SetActive(true);
			Sync();
			yield return new WaitForSeconds(1);
			tRound.gameObject.SetActive(false);
			p1Turn = true;
			p2Turn = false;
			nextTurn = true;
			MPScript.enabled = true;
			isCalc = false;
		}
		Sync();
	}

	[RPC]
	public virtual void NextLevel(int player, int rank)
	{
		if (player == 2) p2Level = rank;
		if (player == 1) p1Level = rank;
		if (p2Level > 10 || p1Level > 10)
		{
			GetComponent<NetworkView>().RPC("EndGame", RPCMode.All);
			isCalc = false;
		}
		else if (player == 2 && p2Level <= 10)
		{
			ObserveP1();
			p1Turn = false;
			startGame = false;
			tGreat.text = player1Win;
			tGreat.GetComponent<Animator>().Play("DrawAnimation");
			tGreat.GetComponent<AudioSource>().Play();
			starsFX.Play();
			if (Network.isServer)
			{
				GetComponent<NetworkView>().RPC("EndRound", RPCMode.All, 1);
			}
			isCalc = false;
		}
		else if (player == 1 && p1Level <= 10)
		{
			ObserveP2();
			p1Turn = false;
			startGame = false;
			tGreat.text = player2Win;
			tGreat.GetComponent<Animator>().Play("DrawAnimation");
			tGreat.GetComponent<AudioSource>().Play();
			starsFX.Play();
			if (Network.isServer)
			{
				GetComponent<NetworkView>().RPC("EndRound", RPCMode.All, 2);
			}
			isCalc = false;
		}
	}

	[RPC]
	public virtual void Disconnect()
	{
		// Network.Disconnect is called first; turns and the game then stop, and Escape no longer
		// toggles pause.
		Network.Disconnect();
		startGame = false;
		p1Turn = false;
		p2Turn = false;
		disconnect = true;
		tDisconnect.SetActive(true);
	}

	[RPC]
	public virtual void EndGame()
	{
		// Scores are copied into MPController's statics so that they are still available after the
		// Firework scene loads.
		MPController.p1Score = p1Score;
		MPController.p2Score = p2Score;
		startGame = false;
		Application.LoadLevel("Firework");
	}

	[RPC]
	public virtual void SetScore1P(int score)
	{
		p1Score += score;
	}

	[RPC]
	public virtual void SetScore2P(int score)
	{
		p2Score += score;
	}

	/// <summary>
	/// Calls StartSync on each piece's P1ControllerBT or P2ControllerBT, so it relies on p1Array
	/// and p2Array having been filled by StartGame or EndRound.
	/// </summary>
	public virtual void Sync()
	{
		for (int i = 0; i < p1Array.Length; i++)
		{
			p1Array[i].GetComponent<P1ControllerBT>().StartSync();
		}
		for (int j = 0; j < p2Array.Length; j++)
		{
			p2Array[j].GetComponent<P2ControllerBT>().StartSync();
		}
	}

	/// <summary>
	/// The player 1 stars receive p2Level, and ObserveP2 sends p1Level to the player 2 stars.
	/// </summary>
	public virtual void ObserveP1()
	{
		for (int i = 0; i < p1Stars.Length; i++)
		{
			p1Stars[i].GetComponent<NetworkView>().RPC("SetRank", RPCMode.All, p2Level);
		}
	}

	public virtual void ObserveP2()
	{
		for (int i = 0; i < p2Stars.Length; i++)
		{
			p2Stars[i].GetComponent<NetworkView>().RPC("SetRank", RPCMode.All, p1Level);
		}
	}
}
