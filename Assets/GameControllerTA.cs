/*
 * Runs a timed, round-based mode. Start sets up the first round, Update advances the timer and
 * HUD, and Calc handles each round end once Update sees the pawn or player count reach zero. The
 * static fields are shared with other scripts; the drag input script reads and writes the
 * selection flag. startCalc keeps Calc from starting more than once per round end. Ratings for
 * each round are stored in PlayerPrefs under "TimeAttack_" plus the round number.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[Serializable]
public class GameControllerTA : MonoBehaviour
{
	public static bool pawnSelected;
	public static bool gameOver;
	public static bool startGame;
	public static int round = 1;
	public static int playerCount = 8;
	public static int pawnCount = 8;
	public static float time;
	public static string levelName;
	public Text tTimer;
	public Text tRound;
	public Image tAttempts;
	public GameObject particleFX;
	public ParticleSystem starsFX;
	public GameObject tGreat;
	public GameObject tGameOver;
	public GameObject player;
	public GameObject blacks;
	public Sprite tAttempt1;
	public Sprite tAttempt2;
	public Sprite tAttempt3;
	public Text t1st;
	public Text t2nd;

	private bool startCalc;
	private GameObject[] pawns;
	private GameObject[] players;
	private GameObject goPlayer;
	private GameObject goBlacks;
	private string gameName;
	private int gameType;
	private int intTime;
	private int rating;
	/// <summary>
	/// These are time thresholds in whole seconds. GetRating in Start replaces these initial values
	/// before they are displayed.
	/// </summary>
	private int firstPlace = 7;
	private int secondPlace = 10;
	private bool startTimer;
	private bool achievTimer;
	private string timeString;
	private string roundString;
	private string startString;


	public virtual IEnumerator Start()
	{
		string lang = null;
		if (Application.systemLanguage == SystemLanguage.Russian)
			lang = "ru";
		else
			lang = "en";
		
		timeString = Localization.SwitchLang("Misc", "tTime", lang);
		roundString = Localization.SwitchLang("Misc", "tRound", lang);
		startString = Localization.SwitchLang("Misc", "tStart", lang);

		startGame = false;
		gameOver = false;
		// startCalc stays true during the countdown so Update cannot start Calc before the pieces
		// have been counted.
		startCalc = true;
		GetRating(round);
		goPlayer = (GameObject)Instantiate(player, player.transform.position, Quaternion.identity);
		goBlacks = (GameObject)Instantiate(blacks, blacks.transform.position, this.blacks.transform.rotation);
		goBlacks.SetActive(true);
		SetCoordsXML.SetCoordsFromXML(round);
		goPlayer.SetActive(true);

		tRound.text = roundString + round;
		tRound.enabled = true;

		tAttempts.overrideSprite = tAttempt3;
		tTimer.text = timeString + " 0";
		t1st.text = firstPlace.ToString();
		t2nd.text = secondPlace.ToString();

		yield return new WaitForSeconds(1.5f);

		GameControllerTA.time = 0;
		startGame = true;
		tRound.text = startString;

		particleFX.GetComponent<ParticleSystem>().Play();

		particleFX.GetComponent<AudioSource>().Play();

		// The counts are taken after the instances are active. Update starts Calc when either
		// count reaches zero.
		pawns = GameObject.FindGameObjectsWithTag("Pawn");
		players = GameObject.FindGameObjectsWithTag("Player");
		pawnCount = pawns.Length;
		playerCount = players.Length;

		yield return new WaitForSeconds(1);

		tRound.enabled = false;
		startCalc = false;
	}


	public virtual void Update()
	{
		if (startGame)
		{
			time += Time.deltaTime;
			// Mathf.RoundToInt rounds halves to even. With thresholds 5 and 9, a time of 5.6 gives
			// 6, which shows the second attempt sprite and hides the first-place label.
			intTime = Mathf.RoundToInt(time);

			if (intTime > firstPlace && intTime <= secondPlace) {
				tAttempts.overrideSprite = tAttempt2;
				t1st.enabled = false;
			}

			if (intTime > secondPlace) {
				tAttempts.overrideSprite = tAttempt1;
				t2nd.enabled = false;
			}

			tTimer.text = timeString + intTime;
		}

		if(!startCalc)
			if (pawnCount == 0 || playerCount == 0)
			{
				// Setting startCalc before starting the coroutine stops later frames from starting
				// a second Calc.
				startCalc = true;
				StartCoroutine(Calc());
			}
	}


	public virtual IEnumerator Calc()
	{
		// If no players remain while pawns are left, the round is lost. The HUD is hidden and this
		// component is disabled, so Update no longer runs.
		if (playerCount == 0 && pawnCount > 0)
		{
			tTimer.enabled = false;
			tAttempts.enabled = false;
			startGame = false;
			t1st.enabled = false;
			t2nd.enabled = false;

			tGameOver.SetActive(true);
			this.enabled = false;

			yield break;
		}

		if (pawnCount == 0 && startGame)
		{
			if (intTime <= 4)
				Social.ReportProgress(Globals.achievement_fast_touch, 100.0f, (bool result) => { });

			startGame = false;

			// For example, with thresholds 5 and 9, an intTime of 7 gives rating 3 and an intTime
			// of 10 gives rating 2.
			if (intTime <= firstPlace) rating = 4;
			if (intTime > firstPlace && intTime <= secondPlace) rating = 3;
			if (intTime > secondPlace) rating = 2;

			String roundName = "TimeAttack_";
			// GetInt returns 0 for a missing key, so an unplayed round reads as 0. The current
			// round's rating is only ever raised, and the next round gets 1 only if it has no
			// entry yet.
			int oldRating1 = PlayerPrefs.GetInt(roundName + round);
			int oldRating2 = PlayerPrefs.GetInt(roundName + (round+1));

			if (oldRating1 < rating)
				PlayerPrefs.SetInt(roundName + round, rating);

			if (oldRating2 == 0)
				PlayerPrefs.SetInt(roundName + (round+1), 1);

			tGreat.GetComponent<Animator>().Play("DrawAnimation");
			tGreat.GetComponent<AudioSource>().Play();
			starsFX.Play();

			if (round == 12)
			{
				Social.ReportProgress(Globals.achievement_complete_time_attack, 100.0f, (bool result) => { });

				int summ = 0;
				String lName = null;
				float avgRating;

				for (int i = 1; i < 13; i++)
				{
					lName = "TimeAttack_" + i;
					summ += PlayerPrefs.GetInt(lName);
				}

				// For example, twelve rounds rated 4 sum to 48, and (48 - 12) / 12 = 3 passes the
				// check.
				avgRating = (float)(summ - 12) / 12;

				if (avgRating >= 3)
					Social.ReportProgress(Globals.achievement_time_attack_champion, 100.0f, (bool result) => { });

				round = 1;
				Application.LoadLevel("MainMenu");

				yield return new WaitForSeconds(1);
			}

			TotalRating();

			yield return new WaitForSeconds(1.5f);

			tAttempts.overrideSprite = tAttempt3;
			time = 0;
			tTimer.text = timeString + " 0";
			UnityEngine.Object.Destroy(goPlayer.gameObject);
			goPlayer = (GameObject)Instantiate(player, this.player.transform.position, Quaternion.identity);
			goPlayer.SetActive(true);
			goBlacks = (GameObject)Instantiate(blacks, this.blacks.transform.position, this.blacks.transform.rotation);
			goBlacks.SetActive(true);
			round += 1;
			SetCoordsXML.SetCoordsFromXML(round);
			GetRating(round);

			t1st.text = firstPlace.ToString();
			t2nd.text = secondPlace.ToString();
			t1st.enabled = true;
			t2nd.enabled = true;

			yield return new WaitForSeconds(1);

			// Recounting after the wait lets the destroyed player instance drop out of the tag
			// search, because Unity removes destroyed objects only at the end of the frame.
			pawns = GameObject.FindGameObjectsWithTag("Pawn");
			players = GameObject.FindGameObjectsWithTag("Player");
			pawnCount = pawns.Length;
			playerCount = players.Length;

			tRound.text = roundString + round;
			tRound.enabled = true;

			yield return new WaitForSeconds(2);

			tRound.text = startString;
			startGame = true;
			particleFX.GetComponent<ParticleSystem>().Play();
			particleFX.GetComponent<AudioSource>().Play();

			yield return new WaitForSeconds(1);

			tRound.enabled = false;
			// Clearing startCalc last re-arms Update so it can start Calc at the next round end.
			startCalc = false;
		}
	}


	/// <summary>
	/// Computes the same twelve-round average as the round-12 path in Calc. It runs after every won
	/// round, so the champion achievement can be reported before round 12 once the stored ratings
	/// are high enough.
	/// </summary>
	public virtual void TotalRating()
	{
		int rating = 0;
		String t = null;
		float frating;

		for (int i = 1; i < 13; i++)
		{
			t = "TimeAttack_" + i;
			rating += PlayerPrefs.GetInt(t);
		}

		frating = (float)(rating - 12) / 12;

		if (frating >= 3)
			Social.ReportProgress(Globals.achievement_time_attack_champion, 100.0f, (bool result) => { });
	}


	public virtual void GetRating(int roundNum)
	{
		// Rounds 1 to 10 use 5 and 9 seconds, and rounds 11 and above use 9 and 12. Every integer
		// falls into exactly one branch.
		if (roundNum < 11)
		{
			firstPlace = 5;
			secondPlace = 9;
		}

		if (roundNum > 10)
		{
			firstPlace = 9;
			secondPlace = 12;
		}
	}
}
