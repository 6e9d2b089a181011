/*
 * Runs one round of a flick-the-pawn puzzle: static flags and counters shared with the pawn,
 * selection and trigger scripts carry the round's state, and this component reads them to decide
 * success or failure. Start resets every static for the new scene, counts objects tagged "Pawn"
 * and shows the round banner for 1.5 seconds. Pawn scripts raise startCalc once a shot settles.
 * Update waits until no enemy or player pawn is still counted as moving, then runs Calc once. Calc
 * either records progress and loads the next round, or calls Fault, which spends a turn and
 * reloads the scene when turns run out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class GameControllerAdv : MonoBehaviour {

	/// <summary>
	/// Set by enemy pawns when one lands on the table; a shot that leaves it false counts as a
	/// fault in Calc.
	/// </summary>
	public static bool collide;
	public static bool nextTurn;
	public static bool startGame;
	public static bool fault;
	public static bool gameOver;
	/// <summary>
	/// moveCount and pMoveCount hold the numbers of enemy and player pawns currently counted as
	/// moving; Calc only starts when both are zero.
	/// </summary>
	public static int moveCount;
	public static int pMoveCount;
	public static int turnCount;
	public static int playerCount;
	public static int commonCount;
	public static bool startCalc;
	
	public static int round = 1;
	public static string levelName = "Quest";
	
	public Text tTurns, tChallenge, tFault;	
	public GameObject tGreat;
	public int turns = 1;
	public bool failOverride;
	public ParticleSystem starsFX;
	
	private GameObject[] pawns;
	private GameObject goPlayer;
	private GameObject goBlacks;
	private bool achievTimer;
	private bool lFault;
	private string turnsString;
	private string challengeString;
	private string startString;
	private string challengeName;	
	
	void Awake () {
	
	}
	
	IEnumerator Start () {
		string lang = null;
		if(Application.systemLanguage == SystemLanguage.Russian)
		lang = "ru";	
		else
		lang="en";
		turnsString = Localization.SwitchLang("Misc", "tTurns", lang);
		challengeString = Localization.SwitchLang("Misc", "tChallenge", lang);
	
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
		gameOver = false ;
		startGame = true;
		startCalc = false;
		
		pawns = GameObject.FindGameObjectsWithTag( "Pawn" );
		commonCount = pawns.Length;
		
		yield return new WaitForSeconds(1.5f);
		tChallenge.enabled = false;				
	}
	
	void Update () {
		tTurns.text = turnsString + turns;
		// Checking both counters keeps Calc from judging while pieces are still sliding, and
		// clearing startCalc makes it run once per settle.
		if (startCalc && moveCount == 0 && pMoveCount == 0) {
			StartCoroutine(Calc());
			startCalc = false;
		}
	}
	
	public IEnumerator Calc()  {
		pawns = GameObject.FindGameObjectsWithTag( "Pawn" );
		if (!collide)fault = true;
		// Fallen pawns are retagged "Droped", so this recount only sees pawns still in play; with
		// 3 pawns and one knocked off, commonCount becomes 2 and Fault runs.
		commonCount = pawns.Length;

		if (failOverride) {
			fault = false;
			commonCount = 0;
		}
		if (commonCount > 0 || fault || gameOver) {
						StartCoroutine (Fault ());
						collide = false;
		}
		if (commonCount == 0 && startGame && !fault && !gameOver) {
						nextTurn = false;
						startGame = false;
						string roundName = "Quest_";
						// Marks this round with 2 and unlocks the next round with 1 only when it
						// has no stored value, so an earlier 2 is not lowered.
						PlayerPrefs.SetInt (roundName + round, 2);
						int oldRating = PlayerPrefs.GetInt (roundName + (round + 1));
						if (oldRating == 0)
				    PlayerPrefs.SetInt (roundName + (round + 1), 1);
			
						tGreat.GetComponent<Animator> ().Play ("DrawAnimation");
						tGreat.GetComponent<AudioSource> ().Play ();
						starsFX.Play ();
			
						if (round == 12) {
								Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER",100.0f, result => {
								});
								round = 1;				
								yield return new WaitForSeconds (2);
					Application.LoadLevel ("MainMenu");
								yield return new WaitForSeconds (1);
						}
						yield return new WaitForSeconds (2);
						round++;
						Application.LoadLevel ("Quest_" + round);
				}
		
		fault = false;			
	}
	
	public IEnumerator Fault() {
		// Every call spends one turn; with turns at 1 it drops to 0 and the scene reloads after
		// one second.
		turns--;
		nextTurn = true;
		if (turns<1 || gameOver) {
						nextTurn = false;
						startGame = false;
						tFault.enabled = true;
						tFault.GetComponent<Animator> ().Play ("DrawAnimation");
						tFault.GetComponent<AudioSource> ().Play ();
						yield return new WaitForSeconds (1);
						Application.LoadLevel (challengeName);												
		}
	}
}
