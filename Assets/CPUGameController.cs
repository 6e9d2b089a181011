/*
 * Runs a round-based match between the player's pieces and CPU pieces, coordinated through static
 * flags shared with other scripts. Start spawns both sides, places them for their current levels
 * and gives the player the first turn. Update waits until a calculation is requested and no moves
 * are pending, shows a combo banner, then runs Calc or Calc2. Those decide faults, who moves next,
 * and round wins, losses and draws. EndRound respawns both sides for the next round, while Fail,
 * GameOver and EndGame save levels to PlayerPrefs and leave the scene once a level passes 10.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CPUGameController : MonoBehaviour
{
	/// <summary>
	/// Picks the rule set (1 runs Calc, 2 runs Calc2) and forms the "Battle1"/"Battle2" prefix of
	/// every PlayerPrefs key written here.
	/// </summary>
	public static int logicNum = 1;
	/// <summary>
	/// Calc reads these two flags to judge whether the last turn was valid, and every turn change
	/// clears them.
	/// </summary>
	public static bool enemyCollide = false;
	public static bool playerCollide = false;
	/// <summary>
	/// True while the player may move; it is cleared during round transitions and when the CPU
	/// takes over.
	/// </summary>
	public static bool nextTurn = false;
	public static bool pawnSelected = false;
	public static bool wasFault = false;
	public static bool gameOver = false;
	public static bool endGame = false;
	public static bool startGame = false;
	public static bool enemyFault = false;
	public static bool playerFault = false;
	public static bool cpuTurn = false;
	/// <summary>
	/// Marks which side's turn is being evaluated (true means the CPU side), and EndRound and the
	/// turn branches keep cpuTurn in step with it.
	/// </summary>
	public static bool blackTurns = false;
	/// <summary>
	/// Update reads this to pick the combo banner and resets it to 0 before each calculation.
	/// </summary>
	public static int maxCombo = 0;
	/// <summary>
	/// Update starts a calculation only when both move counters are zero.
	/// </summary>
	public static int moveCount = 0;
	public static int pMoveCount = 0;
	public static int turnCount = 0;
	public static int playerCount = 0;
	/// <summary>
	/// Request flag: Update starts Calc or Calc2 when this is true and no calculation is running.
	/// </summary>
	[NonSerialized] public static bool startCalc = false;
	[NonSerialized] public static int gameType = 1;
	[NonSerialized] public static int turns = 3;
	/// <summary>
	/// Each level starts at 1, and passing 10 ends the series: playerLevel through GameOver,
	/// enemyLevel through EndGame.
	/// </summary>
	[NonSerialized] public static int playerLevel = 1;
	[NonSerialized] public static int enemyLevel = 1;
	/// <summary>
	/// Shown in the round banner and incremented by EndRound.
	/// </summary>
	[NonSerialized] public static int round = 1;
	[NonSerialized] public static string levelName = "CPU_Challenge";
	public GameObject tRestart;
	public Text tRound;
	public Text tFault;
	public Text tCombo;
	public GameObject particleFX;
	public GameObject tNextTurn;
	public GameObject tGreat;
	public Text tDraw;
	public Text tLose;
	public GameObject tGameOver;
	public GameObject player;
	public GameObject blacks;
	public AudioManager mAudio;
	public ParticleSystem starsFX;

	private GameObject[] pawns;
	private GameObject[] blues;
	private GameObject[] pStars;
	private GameObject[] eStars;
	private GameObject[] boom;

	private GameObject goPlayer;
	private GameObject goBlacks;

	private bool achievTimer = false;

	/// <summary>
	/// Set when both sides are emptied, and it blocks the win and loss branches until EndRound
	/// clears it.
	/// </summary>
	private bool draw = false;

	private string scoreString;
	private string roundString;
	private string start1P;
	private string startCPU;
	private string playerFail;
	private string CPUFail;
	private string comboString;
	private string superCombo;

	/// <summary>
	/// Stops Update from starting a second calculation while a Calc coroutine is still waiting;
	/// each finishing branch clears it.
	/// </summary>
	private bool isCalc;

	public virtual IEnumerator Start()
	{
		// ObserveP and ObserveE iterate these arrays, so the star objects must already be in the
		// scene when Start runs.
		pStars = GameObject.FindGameObjectsWithTag("StarP");
		eStars = GameObject.FindGameObjectsWithTag("StarE");

		string lang = null;

		// A Russian system language selects "ru", and every other language falls back to "en".
		if (Application.systemLanguage == SystemLanguage.Russian)
			lang = "ru";
		else
			lang = "en";

		scoreString = Localization.SwitchLang("Misc", "tScore", lang);
		roundString = Localization.SwitchLang("Misc", "tRound", lang);
		start1P = Localization.SwitchLang("Misc", "tYourTurn", lang);
		startCPU = Localization.SwitchLang("Misc", "tCPUTurn", lang);
		playerFail = Localization.SwitchLang("Misc", "tPlayerFail", lang);
		CPUFail = Localization.SwitchLang("Misc", "tCPUFail", lang);
		comboString = Localization.SwitchLang("Misc", "tCombo", lang);
		superCombo = Localization.SwitchLang("Misc", "tSuperCombo", lang);

		// Statics keep their values across scene loads, so they are reset here for a fresh match.
		turns = 3;

		maxCombo = 0;
		moveCount = 0;

		startCalc = false;

		enemyCollide = false;
		playerCollide = false;
		nextTurn = false;
		cpuTurn = false;
		gameOver = false;
		blackTurns = false;
		draw = false;

		endGame = false;

		// Spawns working copies of the templates; EndRound later destroys and recreates these
		// copies, not the templates.
		goPlayer = (GameObject) Instantiate(player, player.transform.position, Quaternion.identity);
		goBlacks = (GameObject) Instantiate(blacks, blacks.transform.position, blacks.transform.rotation);

		goBlacks.SetActive(true);
		goPlayer.SetActive(true);

		SetCoordsXML.SetCoordsFromXML(enemyLevel, "Enemy");
		SetCoordsXML.SetCoordsFromXML(playerLevel, "Player");

		tRound.text = roundString + round.ToString();
		tRound.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		// After the half-second wait, the star displays are updated with the current levels.
		ObserveE();
		ObserveP();

		yield return new WaitForSeconds(1);

		pMoveCount = 0;
		turnCount = 0;

		enemyFault = false;
		playerFault = false;

		playerCount = 0;

		// The player always gets the first turn of the first round.
		nextTurn = true;
		startGame = true;
		tRound.text = start1P;

		particleFX.GetComponent<ParticleSystem>().Play();
		particleFX.GetComponent<AudioSource>().Play();

		pawns = GameObject.FindGameObjectsWithTag("Enemy");

		yield return new WaitForSeconds(1);

		tRound.gameObject.SetActive(false);
	}

	public virtual void Update()
	{
		// Space runs the win sequence at once, from any state.
		if (Input.GetKeyDown(KeyCode.Space))
			StartCoroutine_Auto(EndGame());

		// Example: maxCombo 3 shows "x3" in cyan, while 5 or more shows superCombo in red; 0 or 1
		// shows no banner.
		if (startCalc == true && isCalc == false && moveCount == 0 && pMoveCount == 0)
		{
			startCalc = false;
			isCalc = true;

			if (maxCombo > 1)
			{
				if (maxCombo == 2)
				{
					tCombo.text = comboString + " x2";
					tCombo.color = Color.green;
				}

				if (maxCombo == 3)
				{
					tCombo.text = comboString + " x3";
					tCombo.color = Color.cyan;
				}

				if (maxCombo == 4)
				{
					tCombo.text = comboString + " x4";
					tCombo.color = Color.yellow;
				}

				if (maxCombo >= 5)
				{
					tCombo.text = superCombo;
					tCombo.color = Color.red;
				}

				tCombo.enabled = true;
				tCombo.GetComponent<Animator>().Play("ComboAnimation");
			}

			maxCombo = 0;

			if (logicNum == 1) StartCoroutine_Auto(Calc());
			if (logicNum == 2) StartCoroutine_Auto(Calc2());

			startCalc = false;
		}

		// Escape returns to the menu only after GameOver has set endGame.
		if (Input.GetKeyDown(KeyCode.Escape) && endGame)
			Application.LoadLevel("MainMenu");
	}

	public virtual IEnumerator Calc()
	{
		// The tag lookups run before the wait, so objects removed during the wait are still
		// counted.
		pawns = GameObject.FindGameObjectsWithTag("Enemy");
		blues = GameObject.FindGameObjectsWithTag("Player");

		yield return new WaitForSeconds(0.5f);

		// On the CPU turn, it is a fault unless playerCollide is set and enemyCollide is not; the
		// player's turn requires the reverse.
		if (blackTurns)
		{
			if (enemyCollide || !playerCollide)
				enemyFault = true;
		}

		if (!blackTurns)
		{
			if (playerCollide || !enemyCollide)
				playerFault = true;
		}

		// The restart button is hidden once either side has fewer than five pieces.
		if (pawns.Length < 5 || blues.Length < 5)
			tRestart.SetActive(false);

		if (blues.Length <= 0 && pawns.Length <= 0)
		{
			draw = true;
			nextTurn = false;
			startGame = false;

			tDraw.GetComponent<Animator>().Play("DrawAnimation");
			tDraw.GetComponent<AudioSource>().Play();

			// On a draw, the next round starts with the side that did not just move.
			StartCoroutine_Auto(EndRound(!blackTurns));

			isCalc = false;
			startCalc = false;
		}
		else if (pawns.Length > 0 && blues.Length > 0 && draw == false && gameOver == false)
		{
			// After a valid player turn the player keeps the turn; Random.Range with ints excludes
			// 4, so randTex is 0 to 3, and for example 2 gives offset y 0.4.
			if (playerFault == false && blackTurns == false)
			{
				var randTex = UnityEngine.Random.Range(0, 4);

				Vector2 vec = tNextTurn.GetComponent<Renderer>().material.mainTextureOffset;
				vec.y = 0.2f * randTex;
				tNextTurn.GetComponent<Renderer>().material.mainTextureOffset = vec;
				particleFX.GetComponent<ParticleSystem>().Play();
				tNextTurn.GetComponent<Animation>().Play();
				particleFX.GetComponent<AudioSource>().Play();
				enemyCollide = false;
				playerCollide = false;
				enemyFault = false;
				playerFault = false;
				nextTurn = true;
				isCalc = false;
				startCalc = false;
			}
			else if (enemyFault == false && blackTurns == true)
			{
				enemyCollide = false;
				playerCollide = false;
				cpuTurn = true;
				isCalc = false;
				startCalc = false;
				enemyFault = false;
				playerFault = false;
			}
			else if (enemyFault == true)
			{
				tFault.enabled = true;
				tFault.text = CPUFail;
				tFault.GetComponent<Animator>().Play("DrawAnimation");
				tFault.GetComponent<AudioSource>().Play();
				isCalc = false;
				startCalc = false;

				yield return new WaitForSeconds(1.2f);

				tRound.text = start1P;
				tRound.gameObject.SetActive(true);

				yield return new WaitForSeconds(1);

				tRound.gameObject.SetActive(false);
				enemyCollide = false;
				playerCollide = false;
				blackTurns = false;
				cpuTurn = false;
				nextTurn = true;
				enemyFault = false;
				playerFault = false;
			}
			else if (playerFault == true)
			{
				tFault.enabled = true;
				tFault.text = playerFail;
				tFault.GetComponent<Animator>().Play("DrawAnimation");
				tFault.GetComponent<AudioSource>().Play();

				yield return new WaitForSeconds(1.2f);

				tRound.text = startCPU;
				tRound.gameObject.SetActive(true);

				yield return new WaitForSeconds(1);

				enemyCollide = false;
				playerCollide = false;
				blackTurns = true;
				enemyFault = false;
				playerFault = false;
				cpuTurn = true;
				tRound.gameObject.SetActive(false);
				isCalc = false;
				startCalc = false;
			}
		}
		else if (pawns.Length == 0 && blues.Length > 0 && startGame && gameOver == false && draw == false)
		{
			enemyLevel++;

			if (enemyLevel > 10)
			{
				StartCoroutine_Auto(EndGame());

				isCalc = false;
			}
			else if (enemyLevel <= 10)
			{
				PlayerPrefs.SetInt("Battle1PlayerLevel", playerLevel);
				PlayerPrefs.SetInt("Battle1EnemyLevel", enemyLevel);

				ObserveP();

				nextTurn = false;
				startGame = false;

				tGreat.GetComponent<Animator>().Play("DrawAnimation");
				tGreat.GetComponent<AudioSource>().Play();
				starsFX.Play();

				StartCoroutine_Auto(EndRound(false));

				isCalc = false;
			}
		}
		else if (blues.Length == 0 && startGame && draw == false)
		{
			gameOver = true;

			Fail();

			isCalc = false;
		}
	}

	/// <summary>
	/// Works like Calc but checks no faults: every calculation hands the turn to the other side
	/// after a one-second banner.
	/// </summary>
	public virtual IEnumerator Calc2()
	{
		pawns = GameObject.FindGameObjectsWithTag("Enemy");
		blues = GameObject.FindGameObjectsWithTag("Player");

		yield return new WaitForSeconds(0.3f);

		if (pawns.Length < 5 || blues.Length < 5)
			tRestart.SetActive(false);

		if (blues.Length <= 0 && pawns.Length <= 0)
		{
			draw = true;
			nextTurn = false;
			startGame = false;

			tDraw.GetComponent<Animator>().Play("DrawAnimation");
			tDraw.GetComponent<AudioSource>().Play();

			StartCoroutine_Auto(EndRound(!blackTurns));

			isCalc = false;
			startCalc = false;
		}
		else if (pawns.Length > 0 && gameOver == false && draw == false)
		{
			// An empty player side while CPU pieces remain loses the round.
			if (blues.Length == 0 && !draw)
			{
				Fail();

				gameOver = true;

				isCalc = false;
				startCalc = false;
			}
			else if (!blackTurns)
			{
				enemyCollide = false;
				playerCollide = false;
				playerFault = false;
				tRound.text = startCPU;
				tRound.gameObject.SetActive(true);

				yield return new WaitForSeconds(1);

				blackTurns = true;
				cpuTurn = true;
				tRound.gameObject.SetActive(false);
				isCalc = false;
				startCalc = false;
			}
			else if (blackTurns)
			{
				enemyCollide = false;
				playerCollide = false;
				enemyFault = false;
				tRound.text = start1P;
				tRound.gameObject.SetActive(true);

				yield return new WaitForSeconds(1);

				blackTurns = false;
				cpuTurn = false;
				tRound.gameObject.SetActive(false);
				nextTurn = true;
				isCalc = false;
				startCalc = false;
			}
		}
		else if (pawns.Length == 0 && blues.Length > 0 && startGame && gameOver == false && draw == false)
		{
			enemyLevel++;

			if (enemyLevel > 10)
			{
				StartCoroutine_Auto(EndGame());

				isCalc = false;
				startCalc = false;
			}
			else if (enemyLevel <= 10)
			{
				PlayerPrefs.SetInt("Battle2PlayerLevel", playerLevel);
				PlayerPrefs.SetInt("Battle2EnemyLevel", enemyLevel);

				ObserveP();

				nextTurn = false;
				startGame = false;

				tGreat.GetComponent<Animator>().Play("DrawAnimation");
				tGreat.GetComponent<AudioSource>().Play();
				starsFX.Play();

				StartCoroutine_Auto(EndRound(false));

				isCalc = false;
				startCalc = false;
			}
		}
	}

	/// <summary>
	/// team true gives the CPU the first turn of the new round, and false gives it to the player.
	/// </summary>
	public virtual IEnumerator EndRound(bool team)
	{
		// Saves the number of the round about to start, since round itself is incremented further
		// down.
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "Round", round + 1);

		// A level past 10 resets both levels and loads the main menu.
		if (enemyLevel > 10 || playerLevel > 10)
		{
			enemyLevel = 1;
			playerLevel = 1;
			Application.LoadLevel("MainMenu");

			yield return new WaitForSeconds(1);
		}

		yield return new WaitForSeconds(2);

		// Removes the previous round's copies and waits half a second before spawning fresh ones.
		Destroy(goPlayer.gameObject);
		Destroy(goBlacks.gameObject);

		yield return new WaitForSeconds(0.5f);

		goPlayer = (GameObject) Instantiate(player, player.transform.position, Quaternion.identity);
		goBlacks = (GameObject) Instantiate(blacks, blacks.transform.position, blacks.transform.rotation);

		goBlacks.SetActive(true);
		goPlayer.SetActive(true);

		SetCoordsXML.SetCoordsFromXML(enemyLevel, "Enemy");
		SetCoordsXML.SetCoordsFromXML(playerLevel, "Player");

		round++;

		turns = 3;

		tRound.text = roundString + round.ToString();
		tRound.gameObject.SetActive(true);

		yield return new WaitForSeconds(1);

		pawns = GameObject.FindGameObjectsWithTag("Enemy");
		boom = GameObject.FindGameObjectsWithTag("FX");

		maxCombo = 0;

		yield return new WaitForSeconds(1);

		var destroy = 0;

		// The destroy index advances with the loop, so every FX object found is destroyed.
		foreach (GameObject r in boom)
		{
			Destroy(boom[destroy].gameObject);
			destroy++;
		}

		pMoveCount = 0;
		turnCount = 0;

		enemyCollide = false;
		playerCollide = false;

		playerCount = 0;

		enemyFault = false;
		playerFault = false;

		if (team)
			tRound.text = startCPU;
		else
			tRound.text = start1P;

		startGame = true;
		gameOver = false;

		draw = false;

		particleFX.GetComponent<ParticleSystem>().Play();
		particleFX.GetComponent<AudioSource>().Play();

		yield return new WaitForSeconds(1);

		tRestart.SetActive(true);
		tRound.gameObject.SetActive(false);

		// Turn flags are set last, after the one-second banner, so neither side can act during the
		// transition.
		if (team)
		{
			blackTurns = true;
			cpuTurn = true;
			nextTurn = false;
		}
		else
		{
			blackTurns = false;
			cpuTurn = false;
			nextTurn = true;
		}
	}

	public virtual void Fail()
	{
		// Losing a round raises playerLevel. The tenth loss takes it to 11 and calls GameOver
		// instead of starting another round.
		playerLevel++;
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "EnemyLevel", enemyLevel);
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "PlayerLevel", playerLevel);

		// Refreshes the stars before the level check, so they show the new playerLevel.
		ObserveE();

		if (playerLevel > 10)
		{
			GameOver();

			isCalc = false;
		}
		else
		{
			nextTurn = false;
			startGame = false;

			tLose.GetComponent<Animator>().Play("DrawAnimation");
			tLose.GetComponent<AudioSource>().Play();
			starsFX.Play();

			StartCoroutine_Auto(EndRound(true));
		}
	}

	public virtual void GameOver()
	{
		// Saved progress for this rule set goes back to level 1, round 1.
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "EnemyLevel", 1);
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "PlayerLevel", 1);
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "Round", 1);

		tGameOver.SetActive(true);
		tGameOver.GetComponent<AudioSource>().Play();

		// Lets Escape in Update return to the menu.
		endGame = true;
		startGame = false;
		nextTurn = false;

		tRestart.SetActive(false);
	}

	public virtual IEnumerator EndGame()
	{
		tGreat.GetComponent<Animator>().Play("DrawAnimation");
		tGreat.GetComponent<AudioSource>().Play();
		starsFX.Play();

		// Reports the achievement for the active rule set, then holds the celebration for four
		// seconds.
		if (logicNum == 1)
		{
			Social.ReportProgress(Globals.achievement_fighter, 100.0f, (bool result) =>
			{
			});

			yield return new WaitForSeconds(4);
		}

		if (logicNum == 2)
		{
			Social.ReportProgress(Globals.achievement_head_to_head, 100.0f, (bool result) =>
			{
			});

			yield return new WaitForSeconds(4);
		}

		// Resets both the saved values and the statics so the next match starts at level 1, round
		// 1.
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "EnemyLevel", 1);
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "PlayerLevel", 1);
		PlayerPrefs.SetInt("Battle" + logicNum.ToString() + "Round", 1);

		round = 1;
		playerLevel = 1;
		enemyLevel = 1;

		yield return new WaitForSeconds(2);

		Application.LoadLevel("FireworkCPU");

		yield return new WaitForSeconds(1);
	}

	public virtual void ObserveP()
	{
		// StarP objects display enemyLevel, which rises by one for each round the player wins.
		foreach (GameObject ua in pStars)
			ua.SendMessage("SetRank", enemyLevel);
	}

	public virtual void ObserveE()
	{
		// StarE objects display playerLevel, which rises by one for each round the player loses.
		foreach (GameObject ua in eStars)
			ua.SendMessage("SetRank", playerLevel);
	}
}
