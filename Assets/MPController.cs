/*
 * Runs a two-player networked match using Unity's legacy networking. The server decides each
 * move's outcome and announces it through RPCs that the peers run. When the client starts, it
 * turns its camera around and, after a second, asks all peers to run StartGame, which resets the
 * shared static state. After that, Update on the server waits for a finished move and runs Calc.
 * Calc reads the collision flags and the tagged pieces, then chooses a repeated turn, a fault, a
 * draw or a level change, which lead on to PlayAnimation, NextLevel, EndRound or EndGame. The
 * match state lives in public static fields, so other scripts can read and set it.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class MPController : MonoBehaviour
{
	/// <summary>
	/// Static, so the flags outlive scene loads and any script can reach them; Calc judges faults
	/// from p1Collide and p2Collide, and setting startCalc asks Update to run Calc.
	/// </summary>
	public static bool 	p1Collide, 
						p2Collide, 
						pawnSelected, 
						gameOver, 
						startGame, 
						p1Fault, 
						p2Fault, 
						p1Turn, 
						p2Turn, 
						nextTurn, 
						startCalc;
	/// <summary>
	/// Levels start at 1, and a level above 10 ends the match; both move counters must be 0 before
	/// Update starts a calculation, and a maxCombo above 1 is shown through ComboCheck.
	/// </summary>
	public static int 	p1Score, 
						p2Score, 
						logicNum = 1, 
						p1Level = 1,
						p2Level = 1,
						round = 1,
						maxCombo,
						p1MoveCount,
						p2MoveCount;

	public	Text			t1Score;
	public	Text			t2Score;
	public	Text			tRound;
	public	GameObject		tDisconnect;
	public	Text			tFault;
	public	Text			tCombo;
	public	GameObject		particleFX;
	public  ParticleSystem	starsFX;
	public	GameObject		tNextTurn;
	public	Text			tGreat;
	public	GameObject		tDraw;
	public	GameObject		player1;
	public	GameObject		player2;
	public	GameObject		pause;

	/// <summary>
	/// Refilled by the "Player" and "Enemy" tag searches in Calc and EndRound; their lengths decide
	/// between draw, level change and next turn.
	/// </summary>
	private	GameObject[]	p1Array;
	private	GameObject[]	p2Array;
	/// <summary>
	/// Objects tagged StarP and StarE, collected in StartGame; ObserveP1 and ObserveP2 send each of
	/// them a SetRank RPC.
	/// </summary>
	private	GameObject[]	p1Stars;
	private	GameObject[]	p2Stars;
	
	private	GameObject		goPlayer1;
	private	GameObject		goPlayer2;
	
	/// <summary>
	/// Set when both sides are empty in Calc, so the level-up checks are skipped until EndRound
	/// clears it.
	/// </summary>
	private	bool			draw;
	
	private	string			p1ScoreString;
	private	string			p2ScoreString;
	private	string			roundString;
	private	string			start1P;
	private	string			start2P;
	private	string			comboString;
	private	string			superCombo;
	/// <summary>
	/// Keeps Update from starting a second Calc while one outcome is still being played out; the
	/// NextLevel and fault PlayAnimation paths clear it again.
	/// </summary>
	private	bool			isCalc;
	private	bool			isPause;
	private	bool			endGame;
	private	bool			disconnect;
	/// <summary>
	/// True only on the server, so only the server runs Calc and lays out levels.
	/// </summary>
	private	bool			mainServer;

	private	MPHighlightSelect MPScript;

	private	string player1Fail;
	private	string	player2Fail;
	private	string player1Win;
	private	string player2Win;

	void Awake ()
	{
		// A stored value of 1 switches the main camera to deferred lighting; "FX_OFF" set to 1
		// pauses all audio.
		if (PlayerPrefs.GetInt ("Shadows_ON") == 1)
			Camera.main.renderingPath = RenderingPath.DeferredLighting;
			
		if (PlayerPrefs.GetInt ("FX_OFF") == 1)
			AudioListener.pause = true;
	}
	
	IEnumerator Start ()
	{
		// The client turns the camera yaw to -180 to view the board from the other side, then
		// waits a second before calling StartGame on every peer, itself included.
		if (Network.isServer)
			mainServer = true;
		else {
			Vector3 angles = Camera.main.transform.localEulerAngles;
			angles.y = -180;
			Camera.main.transform.localEulerAngles = angles;
			yield return new WaitForSeconds (1);
			GetComponent<NetworkView>().RPC ("StartGame", RPCMode.All);
		}
	}

	/// <summary>
	/// Runs on every peer. It turns the message queue back on, along with sending on group 0, then
	/// resets the static match state, since static values would otherwise carry over from an
	/// earlier match.
	/// </summary>
	[RPC]
	IEnumerator StartGame ()
	{
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled (0, true);

		MPScript = (MPHighlightSelect)Camera.main.GetComponent (typeof(MPHighlightSelect));
		
		p1Stars = GameObject.FindGameObjectsWithTag ("StarP");
		p2Stars = GameObject.FindGameObjectsWithTag ("StarE");	
		
		string		lang = null;
		
		// A Russian system language selects "ru"; every other language falls back to "en".
		if (Application.systemLanguage == SystemLanguage.Russian)
			lang = "ru";
		else
			lang = "en";
		
		p1ScoreString = Localization.SwitchLang ("Misc", "t1Score", lang);
		p2ScoreString = Localization.SwitchLang ("Misc", "t2Score", lang);
		roundString = Localization.SwitchLang ("Misc", "tRound", lang);
		start1P = Localization.SwitchLang ("Misc", "t1PTurn", lang);
		start2P = Localization.SwitchLang ("Misc", "t2PTurn", lang);
		comboString = Localization.SwitchLang ("Misc", "tCombo", lang);
		superCombo = Localization.SwitchLang ("Misc", "tSuperCombo", lang);
		
		player1Fail = Localization.SwitchLang ("Misc", "tPlayer1Fail", lang);
		player2Fail = Localization.SwitchLang ("Misc", "tPlayer2Fail", lang);
		
		player1Win = Localization.SwitchLang ("Misc", "tPlayer1Win", lang);
		player2Win = Localization.SwitchLang ("Misc", "tPlayer2Win", lang);
		
		// new int() is 0, so both scores restart from zero.
		p1Score = new int ();
		p2Score = new int ();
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
		
		// Only the server places the pieces from the level data.
		if (Network.isServer) {
			SetCoordsXML.SetCoordsFromXML(p1Level, player1, "Player");
			SetCoordsXML.SetCoordsFromXML(p2Level, player2, "Enemy");
		}

		tRound.text = roundString + round;
		tRound.gameObject.SetActive (true);

		// The round banner shows for half a second, the stars get their ranks, and a second later
		// selection opens for player 1.
		yield return new WaitForSeconds (0.5f);

		ObserveP1 ();
		ObserveP2 ();

		yield return new WaitForSeconds (1);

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
		yield return new WaitForSeconds (1);
		tRound.gameObject.SetActive (false);

	}

	void Update ()
	{
		// Rewritten every frame because SetScore1P and SetScore2P change only the static scores,
		// not the text.
		t1Score.text = p1ScoreString + p1Score;
		t2Score.text = p2ScoreString + p2Score;
		
		// Server only: for example, with startCalc set but p1MoveCount still 1, nothing happens
		// until the counter returns to 0 on a later frame.
		if (mainServer && startCalc == true && isCalc == false && p1MoveCount == 0 && p2MoveCount == 0) {
			MPScript.enabled = false;
			isCalc = true;
			startCalc = false;
			
			if (maxCombo > 1)
				GetComponent<NetworkView>().RPC ("ComboCheck", RPCMode.All, maxCombo);

			maxCombo = 0;
			
			// Calc runs only when logicNum is 1, its starting value.
			if (logicNum == 1)
				StartCoroutine (Calc ());
			startCalc = false;
		}
		
		// Escape toggles the pause overlay unless disconnected or the game has ended; on resume,
		// audio comes back only if FX_OFF is 0, so a muted player stays muted.
		if (Input.GetKeyDown (KeyCode.Escape) && !disconnect && !endGame)
			if (isPause == false) {
				pause.SetActive (true);
				AudioListener.pause = true;
				isPause = true;
			} else {
				pause.SetActive (false);
				
				if (PlayerPrefs.GetInt ("FX_OFF") == 0)
					AudioListener.pause = false;
				
				isPause = false;
			}
		// Once the game has ended, Escape resets both levels and loads the main menu.
		if (Input.GetKeyDown (KeyCode.Escape) && endGame) {
			p2Level = 1;
			p1Level = 1;
			Application.LoadLevel ("MainMenu");
		}
	}
	
	/// <summary>
	/// Maps the combo to a label and colour: 2 is green, 3 cyan, 4 yellow, and 5 or more shows the
	/// super combo in red.
	/// </summary>
	[RPC]
	void ComboCheck (int mCombo)
	{
		if (mCombo == 2) {
			tCombo.text = comboString + " x2";
			tCombo.color = Color.green;
		}
		if (mCombo == 3) {
			tCombo.text = comboString + " x3";
			tCombo.color = Color.cyan;
		}
		if (mCombo == 4) {
			tCombo.text = comboString + " x4";
			tCombo.color = Color.yellow;
		}
		if (mCombo >= 5) {
			tCombo.text = superCombo;
			tCombo.color = Color.red;
		}
		tCombo.enabled = true;
		tCombo.GetComponent<Animator>().Play("ComboAnimation");
	}
	
	/// <summary>
	/// Server-side judgement of a finished move. It gathers the remaining pieces, then waits half a
	/// second before reading the flags. The mover is at fault if its own piece collided or the
	/// opponent's did not: on p1Turn, p1Collide false with p2Collide true is a clean move.
	/// </summary>
	IEnumerator Calc ()
	{
		p2Array = GameObject.FindGameObjectsWithTag ("Enemy");
		p1Array = GameObject.FindGameObjectsWithTag ("Player");
			
		yield return new WaitForSeconds (0.5f);
		
		if (p2Turn == true)
			if (p2Collide == true || p1Collide == false)
				p2Fault = true;
		if (p1Turn == true)
			if (p1Collide == true || p2Collide == false)
				p1Fault = true;
				
		// Both sides empty is a draw; the side that did not move leads the next round, so p1Turn
		// gives lead 2.
		if (p2Array.Length <= 0 && p1Array.Length <= 0) {
			draw = true;
			startGame = false;
			GetComponent<NetworkView>().RPC ("PlayAnimation", RPCMode.All, 1);
			int lead = 1;
			if (p1Turn == true)
				lead = 2;
			if (p2Turn == true)
				lead = 1;
			p1Turn = false;
			GetComponent<NetworkView>().RPC ("EndRound", RPCMode.All, lead);	
			
			isCalc = false;
			startCalc = false;

			yield break;
		}
			
		// With pieces on both sides, a clean move keeps the turn. For player 1 the effects play
		// here; for player 2 they reach the other peers through PlayAnimation 2. A fault passes
		// the turn through PlayAnimation 3 or 4.
		if (p1Array.Length > 0 && p2Array.Length > 0 && !draw) {
			if (p1Fault == false && p1Turn == true) {
				int randTex = UnityEngine.Random.Range(0, 4);
				
				// Picks one of four texture rows in steps of 0.2: randTex 3 gives an offset of
				// 0.6.
				Vector2 offset = tNextTurn.GetComponent<Renderer>().material.mainTextureOffset;
				offset.y = 0.2f * randTex;
				tNextTurn.GetComponent<Renderer>().material.mainTextureOffset = offset;
				
				particleFX.GetComponent<ParticleSystem>().Play();
				tNextTurn.GetComponent<Animation>().Play ();
				particleFX.GetComponent<AudioSource>().Play();
				p2Collide = false;
				p1Collide = false;
				nextTurn = true;
				MPScript.enabled = true;
				isCalc = false;
				startCalc = false;
				
				p1Fault = false;
				p2Fault = false;

				yield break;
			} else if (p2Fault == false && p2Turn == true) {
				int randTex = UnityEngine.Random.Range(0, 4);
				
				Vector2 offset = tNextTurn.GetComponent<Renderer>().material.mainTextureOffset;
				offset.y = 0.2f * randTex;
				tNextTurn.GetComponent<Renderer>().material.mainTextureOffset = offset;
				
				GetComponent<NetworkView>().RPC ("PlayAnimation", RPCMode.Others, 2);
				p2Collide = false;
				p1Collide = false;
				MPScript.enabled = true;
				isCalc = false;
				startCalc = false;
				p1Fault = false;
				p2Fault = false;

				yield break;
			} else if (p1Fault == true) {
				GetComponent<NetworkView>().RPC ("PlayAnimation", RPCMode.All, 3);
				
				p1Fault = false;
				p2Fault = false;

				yield break;
			} else if (p2Fault == true) {
				GetComponent<NetworkView>().RPC ("PlayAnimation", RPCMode.All, 4);
				
				p1Fault = false;
				p2Fault = false;

				yield break;
			}
		}
		// An emptied Enemy side raises p2Level and an emptied Player side raises p1Level;
		// NextLevel then runs on every peer with the new value.
		if (p2Array.Length == 0 && p1Array.Length > 0 && startGame && !draw) {
			p2Level++;
			GetComponent<NetworkView>().RPC ("NextLevel", RPCMode.All, 2, p2Level);
		}
		if (p1Array.Length == 0 && p2Array.Length > 0 && startGame && !draw) {
			p1Level++;
			GetComponent<NetworkView>().RPC ("NextLevel", RPCMode.All, 1, p1Level);
		}

		isCalc = false;
		startCalc = false;
	}

	/// <summary>
	/// Runs on every peer. It waits, destroys the remaining pieces, has the server lay out the next
	/// level, and advances the round counter. It then clears the leftover FX objects and the flags,
	/// and finally hands the turn to team 1 or 2.
	/// </summary>
	[RPC]
	IEnumerator EndRound (int team)
	{
		// A level above 10 loads the end scene through EndGame.
		if (p2Level > 10 || p1Level > 10)
			EndGame ();

		p1Array = GameObject.FindGameObjectsWithTag ("Player");
		p2Array = GameObject.FindGameObjectsWithTag ("Enemy");
		
		yield return new WaitForSeconds (2);
		
		if (p1Array != null) {
			foreach (GameObject unit in p1Array)
				Destroy (unit);
		}
		if (p2Array != null)
			foreach (GameObject enemy in p2Array)
			Destroy (enemy);

		yield return new WaitForSeconds (0.5f);

		if (Network.isServer) {
			SetCoordsXML.SetCoordsFromXML(p1Level, player1, "Player");
			SetCoordsXML.SetCoordsFromXML(p2Level, player2, "Enemy");
		}

		round++;
		tRound.text = roundString + round;
		tRound.gameObject.SetActive (true);
		yield return new WaitForSeconds (1);
		
		p2Array = GameObject.FindGameObjectsWithTag ("Enemy");
		
		// FX objects are collected before a one-second wait and destroyed after it.
		GameObject[] boom = GameObject.FindGameObjectsWithTag ("FX");
		maxCombo = 0;
		yield return new WaitForSeconds (1);
		foreach (GameObject boomGO in boom)
			Destroy (boomGO.gameObject);

		p1MoveCount = 0;
		
		p2Collide = false;
		p1Collide = false;
		p2Fault = false;
		p1Fault = false;
		startCalc = false;
		
		if (team == 1)
			tRound.text = start1P;
		if (team == 2)
			tRound.text = start2P;
			
		startGame = true;
		draw = false;
		particleFX.GetComponent<ParticleSystem>().Play();
		particleFX.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1);
		tRound.gameObject.SetActive (false);
		
		if (team == 1) {
			p1Turn = true;
			p2Turn = false;
		}
		if (team == 2) {
			p1Turn = false;
			p2Turn = true;
		}
		nextTurn = true;
		MPScript.enabled = true;
	}

	/// <summary>
	/// Tells the other peer to run Disconnect when this application quits.
	/// </summary>
	void OnApplicationQuit ()
	{
		GetComponent<NetworkView>().RPC ("Disconnect", RPCMode.Others);
	}

	/// <summary>
	/// num selects the outcome: 1 plays the draw banner, 2 plays the next-turn effects, 3 shows a
	/// player 1 fault and passes the turn to player 2, and 4 does the reverse.
	/// </summary>
	[RPC]
	IEnumerator PlayAnimation (int num)
	{
		switch (num) {
		case (1):
			tDraw.GetComponent<Animator>().Play ("DrawAnimation");
			tDraw.GetComponent<AudioSource>().Play();
			break;
		case (2):
			particleFX.GetComponent<ParticleSystem>().Play();
			tNextTurn.GetComponent<Animation>().Play ();
			particleFX.GetComponent<AudioSource>().Play();
			nextTurn = true;
			break;
		case (3):
			tFault.enabled = true;
			tFault.text = player1Fail;
			tFault.GetComponent<Animator>().Play ("DrawAnimation");
			tFault.GetComponent<AudioSource>().Play();
			
			// The fault banner plays for 1.2 seconds, and the next player's start text for a
			// further second, before turns switch and selection reopens.
			yield return new WaitForSeconds (1.2f);
			
			p2Collide = false;
			p1Collide = false;
			p1Fault = false;
			p2Fault = false;
			
			tRound.text = start2P;
			tRound.gameObject.SetActive (true);
			yield return new WaitForSeconds (1);
			p1Turn = false;
			p2Turn = true;
			nextTurn = true;
			MPScript.enabled = true;
			tRound.gameObject.SetActive (false);
			
			isCalc = false;
			
			p1Fault = false;
			p2Fault = false;

			break;
		case (4):
			tFault.enabled = true;
			tFault.text = player2Fail;
			tFault.GetComponent<Animator>().Play ("DrawAnimation");
			tFault.GetComponent<AudioSource>().Play();
			
			yield return new WaitForSeconds (1.2f);
			
			p1Fault = false;
			p2Fault = false;	
			p2Collide = false;
			p1Collide = false;
			
			tRound.text = start1P;
			tRound.gameObject.SetActive (true);
			yield return new WaitForSeconds (1);
			tRound.gameObject.SetActive (false);
			p1Turn = true;
			p2Turn = false;
			nextTurn = true;
			MPScript.enabled = true;
			
			isCalc = false;
			
			p1Fault = false;
			p2Fault = false;

			break;
		}
	}
	
	/// <summary>
	/// player names the side whose pieces were cleared and rank is its new level. Above 10, the
	/// server broadcasts EndGame. Otherwise the stars are updated and the other player's win banner
	/// plays. The server then starts EndRound: a cleared player 2 side gives the first turn to
	/// player 1, and a cleared player 1 side gives it to player 2.
	/// </summary>
	[RPC]
	void NextLevel (int player, int rank)
	{
		if (player == 2) {
			p2Level = rank;
			if (p2Level > 10) {
				if (Network.isServer)
					GetComponent<NetworkView>().RPC ("EndGame", RPCMode.All);
				isCalc = false;
				return;
			}
			if (p2Level <= 10) {
				ObserveP1 ();
				p1Turn = false;
				startGame = false;
				tGreat.text = player1Win;
				tGreat.GetComponent<Animator>().Play ("DrawAnimation");		
				tGreat.GetComponent<AudioSource>().Play();
				
				starsFX.Play ();
				if (Network.isServer)
					GetComponent<NetworkView>().RPC ("EndRound", RPCMode.All, 1);
				isCalc = false;
				return;
			}
		}
		if (player == 1) {
			p1Level = rank;
			if (p1Level > 10) {
				if (Network.isServer)
					GetComponent<NetworkView>().RPC ("EndGame", RPCMode.All);
				isCalc = false;
			} else if (p1Level <= 10) {
				ObserveP2 ();
				p1Turn = false;
				startGame = false;
				tGreat.text = player2Win;
				tGreat.GetComponent<Animator>().Play ("DrawAnimation");
				tGreat.GetComponent<AudioSource>().Play();
				
				starsFX.Play ();
				if (Network.isServer)
					GetComponent<NetworkView>().RPC ("EndRound", RPCMode.All, 2);
				isCalc = false;
			}
		}
	}
	
	/// <summary>
	/// Clears the host list and closes the connection with a 200 ms timeout. It stops turns and
	/// shows the disconnect notice, which also blocks the pause toggle.
	/// </summary>
	[RPC]
	void Disconnect ()
	{
		MasterServer.ClearHostList ();
		Network.Disconnect (200);		
		startGame = false;
		p1Turn = false;
		p2Turn = false;
		disconnect = true;
		tDisconnect.SetActive (true);
	}
	
	/// <summary>
	/// Stops the match and loads the "Firework" scene.
	/// </summary>
	[RPC]
	void EndGame ()
	{
		startGame = false;
		Application.LoadLevel ("Firework");
	}
	
	/// <summary>
	/// Adds to the running score; Update shows the new total.
	/// </summary>
	[RPC]
	void SetScore1P (int score)
	{
		p1Score += score;
	}
	
	[RPC]
	void SetScore2P (int score)
	{
		p2Score += score;
	}
	
	/// <summary>
	/// Sends p2Level to each StarP object; ObserveP2 likewise sends p1Level to the StarE objects.
	/// </summary>
	public void ObserveP1 ()
	{
		foreach (GameObject go in p1Stars) {
			go.GetComponent<NetworkView>().RPC ("SetRank", RPCMode.All, p2Level);
		}
	}
	
	public void ObserveP2 ()
	{
		foreach (GameObject go in p2Stars) {
			go.GetComponent<NetworkView>().RPC ("SetRank", RPCMode.All, p1Level);
		}
	}
}
