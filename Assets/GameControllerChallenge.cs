/*
 * Runs a challenge level: Start resets the shared static state, gives three turns on Challenge_6
 * and one elsewhere, counts "Pawn"-tagged objects and shows the round title for 1.5 seconds.
 * Update calls Calc once startCalc is set and both move counters are zero; because this class only
 * ever clears startCalc, it must be set true outside this class. Calc then either spends a turn
 * through Fault, reloading the level when turns run out, or records the round as won and loads the
 * next one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

[Serializable]
public class GameControllerChallenge : MonoBehaviour
{
	[NonSerialized]
	public static bool collide;
	public Text tTurns;
	public Text tChallenge;
	public Text tFault;
	public GameObject tGreat;
	public ParticleSystem starsFX;
	GameObject goPlayer;
	GameObject goBlacks;
	bool achievTimer;
	bool lFault;
	string turnsString;
	string challengeString;
	string startString;
	string challengeName;
	[NonSerialized]
	public static int turns = 3;
	[NonSerialized]
	public static int round = 1;
	[NonSerialized]
	public static bool nextTurn;
	[NonSerialized]
	public static bool startGame;
	[NonSerialized]
	public static bool fault;
	[NonSerialized]
	public static bool gameOver;
	[NonSerialized]
	public static int moveCount;
	[NonSerialized]
	public static int pMoveCount;
	[NonSerialized]
	public static int turnCount;
	[NonSerialized]
	public static int playerCount;
	[NonSerialized]
	public static int commonCount;
	[NonSerialized]
    public static bool startCalc;
	GameObject[] pawns;
	[NonSerialized]
	public static bool pawnSelected;
	[NonSerialized]
    public static string levelName = "Challenges";
    public virtual IEnumerator Start()
    {
        string lang = null;
        if(Application.systemLanguage == SystemLanguage.Russian)
        lang = "ru";
        else 
        lang = "en";
        turnsString = Localization.SwitchLang("Misc", "tTurns", lang);
        challengeString = Localization.SwitchLang ("Misc", "tChallenge", lang);
        turns = 1;
		if(Application.loadedLevelName == "Challenge_6")
		{
			turns = 3;
		}
		collide = false;
		nextTurn = false;
		challengeName = Application.loadedLevelName;
		tTurns.text = turnsString + turns;
		tChallenge.text = challengeString + round;
		tChallenge.enabled = true;
		moveCount = 0;
		pMoveCount = 0;
		turnCount = 0;
		fault = false;
		playerCount = 0;
		nextTurn = true;
		gameOver = false;
		startGame = true;
		startCalc = false;
		pawns = GameObject.FindGameObjectsWithTag("Pawn");
		commonCount = pawns.Length;		
		yield return new WaitForSeconds(1.5f);
		tChallenge.enabled = false;
    }
	public virtual void Update()
	{
		tTurns.text = turnsString + turns;
		// All three conditions must hold together, so Calc waits until every movement counter has
		// returned to zero.
		if(startCalc)
		if(moveCount == 0)
		if(pMoveCount == 0)
		{
			StartCoroutine_Auto(Calc());
			// Cleared straight away so one trigger starts Calc only once.
			startCalc = false;
		}
	
	}
	public virtual IEnumerator Calc()
	{
		pawns = GameObject.FindGameObjectsWithTag("Pawn");
		fault = false;
		// A shot that hit nothing counts as a fault even if no pawns remain.
		if(!collide)
		fault = true;
		commonCount = pawns.Length;
		// Any pawn still on the board also spends a turn, even after a valid collision.
		if(commonCount > 0 || fault || gameOver)
		{
			StartCoroutine_Auto(Fault());
            // Reset so the next shot must register its own collision.
            collide = false;
		}
		if(commonCount == 0 && startGame && !fault && !gameOver)
		{
			nextTurn = false;
			startGame = false;
			string roundName = "Challenge_";
			// Key "Challenge_N" gets 2 for a cleared round; for round 3 the next key, Challenge_4,
			// is raised from 0 to 1 but never lowered if already higher.
			PlayerPrefs.SetInt(roundName+round, 2);
			int oldRating = PlayerPrefs.GetInt(roundName+(round+1));
			if(oldRating == 0)
				PlayerPrefs.SetInt(roundName+(round+1), 1);
			tGreat.GetComponent<Animator>().Play("DrawAnimation");
			tGreat.GetComponent<AudioSource>().Play();
			starsFX.Play();
			// After the final round, round resets to 1 and MainMenu loads instead of a next
			// challenge.
			if(round == 12)
			{
				Social.ReportProgress(Globals.achievement_trick_master, 100.0f, (bool result) => {
				});
				round = 1;
				yield return new WaitForSeconds(2);
				Application.LoadLevel("MainMenu");
				yield return new WaitForSeconds(1);
			}
			yield return new WaitForSeconds(2);
			round ++;
			Application.LoadLevel("Challenge_"+round);
		}
	}
    public virtual IEnumerator Fault()
    {
        // Example: with one turn, turns drops to 0, so input is blocked and the same level reloads
        // after one second.
        turns --;
		nextTurn = true;
		if(turns < 1 || gameOver)
		{
			nextTurn = false;
			startGame = false;
			tFault.enabled = true;
			tFault.GetComponent<Animator>().Play("DrawAnimation");
			tFault.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1);
			Application.LoadLevel(challengeName);
		}
    }
}
