/*
 * Runs one round of a turn-based board puzzle at a time and moves play from round to round. Start
 * copies the player and board prefabs, loads the layout for the current round, sets three turn
 * thresholds and opens the first turn after short delays. Each frame, Update shows the score. When
 * another component sets startCalc and both move counters are zero, Update shows a combo banner
 * and starts Calc. Calc counts the objects tagged "Pawn": if any remain it updates the attempts
 * display and signals the next turn; if none remain it rates the round, saves the rating in
 * PlayerPrefs and either returns to the main menu after round 12 or builds the next round. The
 * static fields carry turn state shared with other components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class GameControllerTO : MonoBehaviour 
{
    /// <summary>
    /// Static, so it keeps its value when the scene reloads; Start uses it to pick the layout and
    /// thresholds, and it is reset to 1 only after round 12.
    /// </summary>
    [System.NonSerialized]    public static int round = 1;
    public Text tScore;
    public GameObject tRestart;
    public Text tRound;
    public Image tAttempts;
    public Sprite tAttempt1;
    public Sprite tAttempt2;
    public Sprite tAttempt3;
    public Text tCombo;
    public GameObject particleFX;
    public ParticleSystem starsFX;
    public Text tNextTurn;
    public GameObject tGreat;
    public GameObject tGameOver;
    public GameObject player;
    public GameObject blacks;
    public GameObject pause;
    public Text t1st;
    public Text t2nd;
    public Text t3rd;

    /// <summary>
    /// Turn state shared through statics: nextTurn opens a turn, and Update treats moveCount and
    /// pMoveCount both being zero as the point where movement has finished.
    /// </summary>
    [System.NonSerialized]    public static bool nextTurn = false;
    [System.NonSerialized]    public static bool gameOver = false;
    [System.NonSerialized]    public static bool startGame = false;
    [System.NonSerialized]    public static int score = 0;
    [System.NonSerialized]    public static int maxCombo = 0;
    [System.NonSerialized]    public static int moveCount;
    [System.NonSerialized]    public static int pMoveCount;
    [System.NonSerialized]    public static int commonCount = 0;
    [System.NonSerialized]    public static int turnCount = 1;

    public bool startCalc;

    private GameObject[] pawns;
    private GameObject goPlayer;
    private GameObject goBlacks;
    private GameObject bMusic;
    private string gameName;
    private int gameType = 0;
    private int rating;
    private int firstPlace = 0;
    private int secondPlace = 0;
    private int thirdPlace = 0;
    bool achievTimer;
    private string scoreString;
    private string roundString;
    private string startString;
    private string comboString;
    private string superCombo;

    public IEnumerator Start()
    {
        // Russian system language selects "ru" strings; every other language falls back to "en".
        string lang = null;
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            lang = "ru";
        }else{
            lang = "en";
        }
        scoreString = Localization.SwitchLang ("Misc", "tScore", lang);
        roundString = Localization.SwitchLang ("Misc", "tRound", lang);
        startString = Localization.SwitchLang ("Misc", "tStart", lang);
        comboString = Localization.SwitchLang ("Misc", "tCombo", lang);
        superCombo = Localization.SwitchLang ("Misc", "tSuperCombo", lang);
        // Statics survive scene loads, so the score and flags are cleared here before a new game
        // starts.
        score = 0;
		nextTurn = false;
		gameOver = false;
		
		// Copies are spawned so the prefab references stay untouched; Calc destroys and respawns
		// goPlayer for each round.
		goPlayer = (GameObject)Instantiate(player, player.transform.position, Quaternion.identity);
		goBlacks = (GameObject)Instantiate(blacks, blacks.transform.position, blacks.transform.rotation);
		goBlacks.SetActive(true);

        // The layout is applied only after the copies exist, so the objects it positions are
        // already in the scene.
        SetCoordsXML.SetCoordsFromXML (round);

        goPlayer.SetActive(true);
		tRound.text = roundString + round.ToString();
        tRound.enabled = true;
        // The three-attempt sprite is shown first; Calc swaps in two and then one as turnCount
        // passes each threshold.
        tAttempts.overrideSprite = (Sprite)tAttempt3;

		GetScore();
		t1st.text = firstPlace.ToString();
		t2nd.text = secondPlace.ToString();
		t3rd.text = thirdPlace.ToString();

        turnCount = 1;
		// The round title stays on screen for 1.5 seconds before input is enabled.
		yield return new WaitForSeconds(1.5f);
		pMoveCount = 0;
		moveCount = 0;
		nextTurn = true;
		startGame = true;
        maxCombo = 0;
		tRound.enabled = true;
		tRound.text = startString;
		tNextTurn.text = turnCount.ToString();
		tNextTurn.GetComponent<Animation>().Play();

        particleFX.GetComponent<ParticleSystem>().Play();
        particleFX.GetComponent<AudioSource>().Play();

        pawns = GameObject.FindGameObjectsWithTag("Pawn");
        yield return new WaitForSeconds(1);
        // The pawn count is taken after another one-second wait following the search.
        commonCount = pawns.Length;

        tRound.enabled = false;
    }

    public void Update()
	{
		tScore.text = scoreString + score.ToString();

        // startCalc is cleared in the same frame, so Calc starts only once per request.
        if (startCalc && moveCount == 0 && pMoveCount == 0)
        {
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
                // Combos of five or more all share the super-combo text.
                if (maxCombo >= 5)
                {
                    tCombo.text = superCombo;
                    tCombo.color = Color.red;
                }

                tCombo.enabled = true;
                tCombo.GetComponent<Animator>().Play("ComboAnimation");
            }
			// Reset even when no banner is shown, so a combo never carries over into the next
			// evaluation.
			maxCombo = 0;
			StartCoroutine (Calc ());
            startCalc = false;
        }

        // On game over the HUD is hidden and this component disables itself, which stops Update
        // from running.
        if (gameOver)
        {
            tScore.enabled = false;
            tRestart.SetActive (false);
            tAttempts.enabled = false;
            startGame = false;
            gameOver = false;
            t1st.enabled = false;
            t2nd.enabled = false;
            t3rd.enabled = false;
            tGameOver.SetActive (true);
            enabled = false;
        }
	}

	/// <summary>
	/// Called from Update after each turn: it decides whether play continues or the round is
	/// cleared, and on a clear it runs a timed sequence that rebuilds the board for the next round.
	/// </summary>
	public IEnumerator Calc()
	{
        pawns = GameObject.FindGameObjectsWithTag("Pawn");
        commonCount = pawns.Length;
        if (commonCount > 0)
        {
            // Example with round 1 thresholds 4, 6, 8: turnCount 5 shows two attempts and hides
            // t1st, 7 shows one, and 9 hides the attempts image.
            if (turnCount > firstPlace && turnCount <= secondPlace)
            {
                tAttempts.overrideSprite = (Sprite)tAttempt2;
                t1st.enabled = false;
            }
            if (turnCount > secondPlace && turnCount <= thirdPlace)
            {
                tAttempts.overrideSprite = (Sprite)tAttempt1;
                t2nd.enabled = false;
            }
            if (turnCount > thirdPlace)
            {
                tAttempts.enabled = false;
                t3rd.enabled = false;
            }

            particleFX.GetComponent<ParticleSystem>().Play();
            particleFX.GetComponent<AudioSource>().Play();
            tNextTurn.text = turnCount.ToString();
            tNextTurn.GetComponent<Animation>().Play();
            nextTurn = true;
		}
		if(commonCount == 0 && startGame && !gameOver)
        {
			nextTurn = false;
			startGame = false;
            // turnCount is lowered by one before it is compared. For example, in round 1 a value
            // of 5 becomes 4, which still earns rating 4.
            turnCount--;
            if(turnCount <= firstPlace)
            {
                this.rating = 4;
            }
            if(turnCount > firstPlace && turnCount <= secondPlace)
            {
                this.rating = 3;
            }
            if(turnCount > secondPlace && turnCount <= thirdPlace)
            {
                this.rating = 2;
            }
            if(turnCount > thirdPlace)
            {
                this.rating = 1;
            }

			// PlayerPrefs.GetInt returns 0 for a missing key, so an unplayed round reads 0. The
			// stored rating only ever rises, and the next round's key is set to 1 only while it is
			// still 0.
			string roundName = "TheOne_";
			int oldRating1 = PlayerPrefs.GetInt(roundName+round.ToString());
			int oldRating2 = PlayerPrefs.GetInt(roundName+(round+1).ToString());
			if(oldRating1 < this.rating)
			{
				PlayerPrefs.SetInt(roundName+round, this.rating);
			}
			if(oldRating2 == 0)
			{
				PlayerPrefs.SetInt(roundName+(round+1), 1);
			}

            if(round < 12)
            {
                TotalRating();
            }


            tGreat.GetComponent<Animator>().Play ("DrawAnimation");
            tGreat.GetComponent<AudioSource>().Play();

            starsFX.Play();
            

			// In the final round the game reports one achievement, checks the average rating for a
			// second one, resets the round and loads the menu.
			if(round == 12)
			{
                Social.ReportProgress(Globals.achievement_im_the_one, 100.0f, (bool result) => {
                });

				int summ = 0;
				string lName;
				for(int i = 1; i < 13; i++)
				{
					lName = "TheOne_"+i;
					summ += PlayerPrefs.GetInt(lName);
				}
				// Each round's saved value is 1 to 4, so this is the average minus one. With all
				// twelve rounds at 4, (48-12)/12 = 3, which qualifies; with all at 3 the result is
				// 2.
				float rating = (summ-12f)/12f;
				if(rating >= 3)
				{
                    Social.ReportProgress(Globals.achievement_only_one, 100.0f, (bool result) => {
                    });
				}
                round = 1;
                Application.LoadLevel ("MainMenu");
                yield return new WaitForSeconds(1);
            }

            TotalRating();

            // The board is rebuilt only after the 1.5-second success animation has played.
            yield return new WaitForSeconds(1.5f);
			Destroy(goPlayer.gameObject);
            goPlayer = (GameObject)Instantiate(player, player.transform.position, Quaternion.identity);
            goPlayer.SetActive(true);
            goBlacks = (GameObject)Instantiate(blacks, blacks.transform.position, blacks.transform.rotation);
            goBlacks.SetActive(true);
            // round is increased before the layout and GetScore run, so both use the new round's
            // data.
            round++;
            SetCoordsXML.SetCoordsFromXML (round);
            tAttempts.overrideSprite = (Sprite)tAttempt3;
            
            GetScore();
            t1st.text = firstPlace.ToString();
            t2nd.text = secondPlace.ToString();
            t3rd.text = thirdPlace.ToString();

            t1st.enabled = true;
            t2nd.enabled = true;
            t3rd.enabled = true;

            yield return new WaitForSeconds(1);
            // Pawns are searched for again one second after the layout is applied; their count is
            // stored two seconds later.
            pawns = GameObject.FindGameObjectsWithTag("Pawn");

            turnCount = 1;
            tRound.text = roundString + round.ToString();
            tRound.enabled = true;

			yield return new WaitForSeconds(2);
			pMoveCount = 0;
			moveCount = 0;
			maxCombo = 0;
			commonCount = pawns.Length;
			nextTurn = true;
			tRound.text = startString;
			startGame = true;

            particleFX.GetComponent<ParticleSystem>().Play();
            particleFX.GetComponent<AudioSource>().Play();

			yield return new WaitForSeconds(1);
			tRound.enabled = false;
        }
	}

	/// <summary>
	/// Sums the saved ratings of all twelve rounds and reports the achievement when their average,
	/// minus one, reaches 3. Unplayed rounds count as 0 and pull the value down.
	/// </summary>
	public void TotalRating()
	{
		int r = 0;
		string t = null;
		for(int i = 1; i < 13; i++)
		{
			t = "TheOne_"+i;
			r += PlayerPrefs.GetInt(t);
		}
		float Rating = (r-12f)/12f;
		if(Rating >= 3)
		{
            Social.ReportProgress(Globals.achievement_only_one, 100.0f, (bool result) => {
            });
        }
	}

	/// <summary>
	/// Maps the round to the highest turn counts that earn ratings 4, 3 and 2. A round outside 1 to
	/// 12 keeps the previous values.
	/// </summary>
	public void GetScore()
	{
		int r = round;
		if(r == 1)
		{
			firstPlace = 4;
			secondPlace = 6;
			thirdPlace = 8;
		}else if(r == 2)
		{
			firstPlace = 4;
			secondPlace = 6;
			thirdPlace = 8;
		}else if(r == 3)
		{
			firstPlace = 6;
			secondPlace = 8;
			thirdPlace = 10;
		}else if(r == 4)
		{
			firstPlace = 5;
			secondPlace = 7;
			thirdPlace = 9;
		}else if(r == 5)
		{
			firstPlace = 5;
			secondPlace = 7;
			thirdPlace = 9;
		}else if(r == 6)
		{
			firstPlace = 5;
			secondPlace = 7;
			thirdPlace = 9;
		}else if(r == 7)
		{
			firstPlace = 8;
			secondPlace = 10;
			thirdPlace = 12;
		}else if(r == 8)
        {
            firstPlace = 7;
            secondPlace = 9;
            thirdPlace = 11;
        }else if(r == 9)
		{
			firstPlace = 7;
			secondPlace = 9;
			thirdPlace = 11;
		}else if(r == 10)
		{
			firstPlace = 6;
			secondPlace = 8;
			thirdPlace = 10;
		}else if(r == 11)
		{
			firstPlace = 7;
			secondPlace = 9;
			thirdPlace = 11;
		}else if(r == 12)
		{
			firstPlace = 9;
			secondPlace = 11;
			thirdPlace = 13;
		}
	}
}
