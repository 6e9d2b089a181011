/*
 * Runs one scene of a round-based pawn game and its on-screen counters. Start spawns the player
 * and blacks prefabs, loads the current round's layout through SetCoordsXML and counts the objects
 * tagged "Pawn". Update watches the shared static flags; once startCalc is set and both move
 * counters are zero, it shows the combo and starts Calc. Calc ends the move in one of three ways:
 * another turn, a lost attempt through Fault, or a cleared round. A cleared round stores a rating
 * in PlayerPrefs and sets up the next round, and round 12 totals all ratings and returns to
 * "MainMenu".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static fields outlive a scene reload, so Awake resets every counter and flag here except
	/// round and levelName.
	/// </summary>
	[NonSerialized]
	public static bool collide = false;
	[NonSerialized]
	public static bool nextTurn = false;
	[NonSerialized]
	public static bool pawnSelected = false;
	[NonSerialized]
	public static bool wasFault = false;
	[NonSerialized]
	public static bool gameOver = false;
	[NonSerialized]
	public static bool startGame = false;
	[NonSerialized]
	public static bool fault = false;
	[NonSerialized]
	public static int score = 0;
	/// <summary>
	/// Attempts left in the round. Each Fault takes one, and at 0 the game is over.
	/// </summary>
	[NonSerialized]
	public static int turns = 3;
	[NonSerialized]
	public static int maxCombo = 0;
	[NonSerialized]
	public static int moveCount = 0;
	[NonSerialized]
	public static int pMoveCount = 0;
	[NonSerialized]
	public static int turnCount = 0;
	[NonSerialized]
	public static int playerCount = 0;
	[NonSerialized]
	public static int commonCount = 0;
	/// <summary>
	/// Awake does not reset round, so a reloaded scene carries on at the stored round; Calc sets it
	/// back to 1 only before loading "MainMenu".
	/// </summary>
	[NonSerialized]
	public static int round = 1;
	[NonSerialized]
	public static string levelName = "Classic";
	[NonSerialized]
	public static bool startCalc = false;
	
	public Text tScore;
	
	public Image tAttempts;
	
	public GameObject tRestart;
	
	public Text tRound;
	
	public Sprite tAttempt1;
	
	public Sprite tAttempt2;
	
	public Sprite tAttempt3;
	
	public Text tFault;
	
	public Text tCombo;
	
	public GameObject particleFX;
	
	public ParticleSystem starsFX;
	
	public GameObject tNextTurn;
	
	public GameObject tGreat;
	
	public GameObject tGameOver;
	
	public GameObject player;
	
	public GameObject blacks;
	
	/// <summary>
	/// Checked against 3 in Fault and reset to 0 after every successful turn and every fault.
	/// </summary>
	public int playerDumb = 0;
	
	private GameObject[] pawns;
	
	private GameObject goPlayer;
	
	private GameObject goBlacks;
	
	private bool achievTimer;
	
	private string scoreString;

	private string roundString;

	private string startString;

	private string comboString;
	
	private string superCombo;
	
	public virtual void Awake()
	{
		collide = false;
		nextTurn = false;
		pawnSelected = false;
		wasFault = false;
		gameOver = false;
		startGame = false;
		fault = false;
		startCalc = false;
		score = 0;
		turns = 3;
		maxCombo = 0;
		moveCount = 0;
		pMoveCount = 0;
		turnCount = 0;
		playerCount = 0;
		commonCount = 0;
	}
	
	public virtual IEnumerator Start()
	{
		string lang;
		// Only a Russian system language gets "ru"; every other language falls back to "en".
		if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Russian)
		{
			lang = "ru";
		}
		else
		{
			lang = "en";
		}
		scoreString = Localization.SwitchLang("Misc", "tScore", lang);
		roundString = Localization.SwitchLang("Misc", "tRound", lang);
		startString = Localization.SwitchLang("Misc", "tStart", lang);
		comboString = Localization.SwitchLang("Misc", "tCombo", lang);
		superCombo = Localization.SwitchLang("Misc", "tSuperCombo", lang);
		goPlayer = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(player, player.transform.position, UnityEngine.Quaternion.identity));
		goBlacks = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(blacks, blacks.transform.position, blacks.transform.rotation));
		goBlacks.SetActive(true);
		// Uses the static round, so after a reload this loads the layout of the round already
		// reached.
		SetCoordsXML.SetCoordsFromXML(round);
		goPlayer.SetActive(true);
		tAttempts.sprite = tAttempt3;
		tRound.text = roundString + round;
		tRound.enabled = true;
		yield return new UnityEngine.WaitForSeconds(1.5f);
		nextTurn = true;
		startGame = true;
		tRound.text = startString;
		particleFX.GetComponent<UnityEngine.ParticleSystem>().Play();
		particleFX.GetComponent<UnityEngine.AudioSource>().Play();
		// Pawns are collected after the 1.5 s pause, and commonCount is set from them one second
		// later.
		pawns = UnityEngine.GameObject.FindGameObjectsWithTag("Pawn");
		yield return new UnityEngine.WaitForSeconds(1);
		commonCount = pawns.Length;
		tRound.enabled = false;
	}
	
	public virtual void Update()
	{
		tScore.text = scoreString + score;
		// Runs once per settled move, because startCalc is cleared right after Calc starts.
		if (startCalc && moveCount == 0 && pMoveCount == 0)
		{
			// Combo display: 2 is green, 3 cyan, 4 yellow, 5 shows superCombo in red, and 6 or
			// more shows "MAX!!!"; 3 and up also report an achievement. A maxCombo of 0 or 1 shows
			// nothing.
			if (maxCombo > 1)
			{
				if (maxCombo == 2)
				{
					tCombo.text = comboString + " x2";
					tCombo.color = UnityEngine.Color.green;
				}
				if (maxCombo == 3)
				{
					tCombo.text = comboString + " x3";
					tCombo.color = UnityEngine.Color.cyan;
					UnityEngine.Social.ReportProgress(Globals.achievement_combo_x3, 100.0f, delegate(bool result)
					{
					});
				}
				if (maxCombo == 4)
				{
					tCombo.text = comboString + " x4";
					tCombo.color = UnityEngine.Color.yellow;
					UnityEngine.Social.ReportProgress(Globals.achievement_combo_x4, 100.0f, delegate(bool result)
					{
					});
				}
				if (maxCombo == 5)
				{
					tCombo.text = superCombo;
					tCombo.color = UnityEngine.Color.red;
					UnityEngine.Social.ReportProgress(Globals.achievement_combo_x5, 100.0f, delegate(bool result)
					{
					});
				}
				if (maxCombo > 5)
				{
					tCombo.text = "MAX!!!";
					tCombo.color = UnityEngine.Color.red;
					UnityEngine.Social.ReportProgress(Globals.achievement_maximum_combo, 100.0f, delegate(bool result)
					{
					});
				}
				tCombo.enabled = true;
				tCombo.GetComponent<UnityEngine.Animator>().Play("ComboAnimation");
			}
			// Cleared before Calc so the next move's combo starts from zero.
			maxCombo = 0;
			StartCoroutine_Auto(Calc());
			startCalc = false;
		}
		// Hides the HUD and disables this component, so Update stops polling.
		if (gameOver)
		{
			tScore.enabled = false;
			tAttempts.enabled = false;
			tRestart.SetActive(false);
			tCombo.enabled = false;
			this.enabled = false;
		}
	}
	
	public virtual IEnumerator Calc()
	{
		pawns = UnityEngine.GameObject.FindGameObjectsWithTag("Pawn");
		// A move with no collision counts as a fault unless fault is already set.
		if (!collide && !fault)
		{
			fault = true;
		}
		commonCount = pawns.Length;
		// Pawns remain and the move was clean, so the next turn begins. Random.Range with int
		// bounds excludes 4, so randTex is 0 to 3 and the texture's y offset is 0, 0.2, 0.4 or
		// 0.6.
		if (commonCount > 0 && !fault)
		{
			var randTex = UnityEngine.Random.Range(0, 4);
			var t = tNextTurn.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset;
			t.y = 0.2f * randTex;
			tNextTurn.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset = t;
			particleFX.GetComponent<UnityEngine.ParticleSystem>().Play();
			tNextTurn.GetComponent<UnityEngine.Animation>().Play();
			particleFX.GetComponent<UnityEngine.AudioSource>().Play();
			fault = false;
			playerDumb = 0;
			collide = false;
			nextTurn = true;
		}
		// Fault runs as its own coroutine. If the last pawn went with this move, the round-end
		// branch below waits 1.5 s first.
		if (fault && !gameOver)
		{
			StartCoroutine_Auto(Fault());
			collide = false;
			fault = false;
			if (commonCount == 0)
			{
				yield return new UnityEngine.WaitForSeconds(1.5f);
			}
		}
		// All pawns are gone, so the round is cleared.
		if (commonCount == 0 && startGame && !gameOver)
		{
			nextTurn = false;
			startGame = false;
			var roundName = "Classic_";
			var oldRating1 = UnityEngine.PlayerPrefs.GetInt(roundName + round);
			var oldRating2 = UnityEngine.PlayerPrefs.GetInt(roundName + (round + 1));
			// The rating is attempts left plus one; for example 3 left stores 4 and 1 left stores
			// 2. It is written only if it beats the stored value.
			if (oldRating1 < turns + 1)
			{
				UnityEngine.PlayerPrefs.SetInt(roundName + round, turns + 1);
			}
			// GetInt returns 0 for a missing key, so this unlocks the next round with rating 1
			// only when it was never played.
			if (oldRating2 == 0)
			{
				UnityEngine.PlayerPrefs.SetInt(roundName + (round + 1), 1);
			}
			if (turnCount <= 3)
			{
				UnityEngine.Social.ReportProgress(Globals.achievement_the_ideal_strategy, 100.0f, delegate(bool result)
				{
				});
			}
			// Rounds 1 to 11 total the ratings in a separate coroutine; round 12 does the same
			// totaling inline below.
			if (round < 12)
			{
				StartCoroutine_Auto(TotalRating());
			}
			tGreat.GetComponent<UnityEngine.Animator>().Play("DrawAnimation");
			tGreat.GetComponent<UnityEngine.AudioSource>().Play();
			starsFX.Play();
			if (round == 12)
			{
				// Reports an extra achievement when playerCount is exactly 1 on the final round.
				if (playerCount == 1)
				{
					UnityEngine.Social.ReportProgress(Globals.achievement_skill_check, 100.0f, delegate(bool result)
					{
					});
					yield return new UnityEngine.WaitForSeconds(3);
				}
				UnityEngine.Social.ReportProgress(Globals.achievement_classic, 100.0f, delegate(bool result)
				{
				});
				var summ = 0;
				var prefs = 0;
				var lName = default(string);
				var rating = default(float);
				var oldRating = default(int);
				for (var i = 1; i < 13; i++)
				{
					lName = "Classic_" + i;
					prefs = UnityEngine.PlayerPrefs.GetInt(lName);
					if (prefs > 0)
					{
						summ = summ + (prefs - 1);
					}
				}
				// The sum adds up attempts left per cleared round, at most 3 each, so 12 rounds
				// give at most 36. Thresholds 15, 25 and 36 unlock modes only if they are still
				// locked.
				if (summ >= 15)
				{
					oldRating = UnityEngine.PlayerPrefs.GetInt("TimeAttack_1");
					if (oldRating < 1)
					{
						UnityEngine.PlayerPrefs.SetInt("TimeAttack_1", 1);
					}
				}
				if (summ >= 25)
				{
					oldRating = UnityEngine.PlayerPrefs.GetInt("Challenge_1");
					if (oldRating < 1)
					{
						UnityEngine.PlayerPrefs.SetInt("Challenge_1", 1);
					}
				}
				if (summ >= 36)
				{
					oldRating = UnityEngine.PlayerPrefs.GetInt("TheOne_1");
					if (oldRating < 1)
					{
						UnityEngine.PlayerPrefs.SetInt("TheOne_1", 1);
					}
				}
				UnityEngine.PlayerPrefs.SetInt("TotalRating", summ);
				// An average of 3.0 or more needs summ of 36, which means every round was cleared
				// with all three attempts left.
				rating = summ / 12.0f;
				if (!(rating < 3.0f))
				{
					UnityEngine.Social.ReportProgress(Globals.achievement_classsic_champion, 100.0f, delegate(bool result)
					{
					});
				}
				yield return new UnityEngine.WaitForSeconds(2);
				// Reset before leaving, so the next game scene starts at round 1.
				round = 1;
				UnityEngine.Application.LoadLevel("MainMenu");
				yield return new UnityEngine.WaitForSeconds(1);
			}
			// Sets up the next round: a new player and blacks instance, round incremented and its
			// layout loaded, with attempts back to 3.
			yield return new UnityEngine.WaitForSeconds(2);
			UnityEngine.Object.Destroy(goPlayer.gameObject);
			goPlayer = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(player, player.transform.position, UnityEngine.Quaternion.identity));
			goPlayer.SetActive(true);
			goBlacks = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(blacks, blacks.transform.position, blacks.transform.rotation));
			goBlacks.SetActive(true);
			round++;
			SetCoordsXML.SetCoordsFromXML(round);
			turns = 3;
			yield return new UnityEngine.WaitForSeconds(1);
			pawns = UnityEngine.GameObject.FindGameObjectsWithTag("Pawn");
			maxCombo = 0;
			tAttempts.sprite = tAttempt3;
			tRound.text = roundString + round;
			tRound.enabled = true;
			yield return new UnityEngine.WaitForSeconds(2);
			// Set only after the waits, once the new layout's pawns have been collected.
			commonCount = pawns.Length;
			nextTurn = true;
			playerDumb = 0;
			pMoveCount = 0;
			// Per-round counters go back to their Awake values before startGame reopens play.
			turnCount = 0;
			collide = false;
			playerCount = 0;
			fault = false;
			startCalc = false;
			tRound.text = startString;
			startGame = true;
			particleFX.GetComponent<UnityEngine.ParticleSystem>().Play();
			particleFX.GetComponent<UnityEngine.AudioSource>().Play();
			yield return new UnityEngine.WaitForSeconds(1);
			tRound.enabled = false;
		}
	}
	
	/// <summary>
	/// Takes an attempt and updates the icon: 3 to 2 shows tAttempt2, 2 to 1 shows tAttempt1, and 1
	/// to 0 ends the game.
	/// </summary>
	public virtual IEnumerator Fault()
	{
		turns--;
		if (turns == 1)
		{
			tAttempts.sprite = tAttempt1;
		}
		else if (turns == 2)
		{
			tAttempts.sprite = tAttempt2;
		}
		// Game over here also stops turns, and the next Update then hides the HUD.
		if (turns < 1)
		{
			tGameOver.SetActive(true);
			startGame = false;
			gameOver = true;
			nextTurn = false;
		}
		else
		{
			tFault.enabled = true;
			tFault.GetComponent<UnityEngine.Animator>().Play("DrawAnimation");
			tFault.GetComponent<UnityEngine.AudioSource>().Play();
			yield return new UnityEngine.WaitForSeconds(1);
			nextTurn = true;
			// Reports an achievement when playerDumb reached 3 or more before this fault.
			if (playerDumb >= 3)
			{
				UnityEngine.Social.ReportProgress(Globals.achievement_bad_day, 100.0f, delegate(bool result)
				{
				});
			}
			playerDumb = 0;
		}
	}
	
	/// <summary>
	/// Totals the Classic_1 to Classic_12 ratings as attempts left per played round, skipping
	/// rounds stored as 0. It unlocks the same modes at 15, 25 and 36, stores the sum as
	/// "TotalRating" and reports the champion achievement at an average of 3.0 or more.
	/// </summary>
	public virtual IEnumerator TotalRating()
	{
		var summ = 0;
		var prefs = 0;
		var lName = default(string);
		var rating = default(float);
		var oldRating = default(int);
		for (var i = 1; i < 13; i++)
		{
			lName = "Classic_" + i;
			prefs = UnityEngine.PlayerPrefs.GetInt(lName);
			if (prefs > 0)
			{
				// Rating 1 marks a round unlocked but not yet cleared and adds 0; rating 4 adds 3.
				summ = summ + (prefs - 1);
			}
		}
		if (summ >= 15)
		{
			oldRating = UnityEngine.PlayerPrefs.GetInt("TimeAttack_1");
			if (oldRating < 1)
			{
				UnityEngine.PlayerPrefs.SetInt("TimeAttack_1", 1);
			}
		}
		if (summ >= 25)
		{
			oldRating = UnityEngine.PlayerPrefs.GetInt("Challenge_1");
			if (oldRating < 1)
			{
				UnityEngine.PlayerPrefs.SetInt("Challenge_1", 1);
			}
		}
		if (summ >= 36)
		{
			oldRating = UnityEngine.PlayerPrefs.GetInt("TheOne_1");
			if (oldRating < 1)
			{
				UnityEngine.PlayerPrefs.SetInt("TheOne_1", 1);
			}
		}
		UnityEngine.PlayerPrefs.SetInt("TotalRating", summ);
		rating = summ / 12.0f;
		if (!(rating < 3.0f))
		{
			UnityEngine.Social.ReportProgress(Globals.achievement_classsic_champion, 100.0f, delegate(bool result)
			{
			});
			yield return new UnityEngine.WaitForSeconds(3);
		}
	}
}
