/*
 * Tracks the player pawn in challenge mode through the shared static GameControllerChallenge
 * fields. Being struck by a pawn, the player or Blue sets isMove and adds one to pMoveCount. When
 * the pawn's horizontal velocity drops to zero, Update removes that unit and sets startCalc.
 * Touching the Table ends the game once, guarded by wasFault, removing any counted unit and also
 * setting startCalc.
 */
using System;
using UnityEngine;


[Serializable]
public partial class PawnControlPlayerChallenge : MonoBehaviour
{ 
	
	public bool isMove = false;
	
	public AudioClip fxSlide;
	public AudioClip fxDropped;
	
	private bool wasCounted = false;
	private bool wasFault = false;
	private bool destroy = false;
	private bool enemyCalc = false;
	
	private float forceX;
	private float forceY;
	private float forceZ;
	private float volume;

	private AudioSource aud;
	
	public void Start(){
		 aud = GetComponent<AudioSource>();
	}
	
	 
	public void OnCollisionEnter(Collision collision){
		if(GameControllerChallenge.startGame){
			if(collision.gameObject.name == "Board")
				PlayAudioV(fxDropped, 10);
				
			if(collision.gameObject.tag == "Pawn" || collision.gameObject.tag == "Player" || collision.gameObject.name == "Blue" ){
					
				isMove = true;
				
				if(!wasCounted){
					GameControllerChallenge.pMoveCount++;
					wasCounted = true;
				}
			}
		}

		
		// Unlike the checks above, this runs even before startGame is set.
		if(collision.gameObject.tag == "Table"){
			PlayAudioV(fxDropped,15);
			destroy = true;
			isMove = false;
			
			if(!wasFault){	
				wasFault = true;
				GameControllerChallenge.gameOver = true;	
					if(wasCounted)
						GameControllerChallenge.pMoveCount--;
				
				GameControllerChallenge.startCalc = true;
				
			}
				
			// Left true so neither Update nor a later hit adds another unit to pMoveCount.
			wasCounted = true;
		}
		
	}
	
	public void Update(){
		if(isMove){
			if(!wasCounted){
				GameControllerChallenge.pMoveCount++;
				wasCounted = true;
			}
				// Stopping is judged on x and z alone, so a pawn moving only vertically counts as
				// stopped.
				if(!destroy)
					if(gameObject.GetComponent<Rigidbody>().velocity.x == 0)
						if(gameObject.GetComponent<Rigidbody>().velocity.z == 0){
							isMove =  false;
							if(wasCounted){
								GameControllerChallenge.pMoveCount--;
								wasCounted = false;
							}
							GameControllerChallenge.startCalc = true;
							aud.clip = fxSlide;
						}
		}
	}
		
	public void PlayAudio(AudioClip aClip,int divider){
		
		forceX = (gameObject.GetComponent<Rigidbody>().velocity.x <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.x) : gameObject.GetComponent<Rigidbody>().velocity.x);
		forceZ = (gameObject.GetComponent<Rigidbody>().velocity.z <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.z) : gameObject.GetComponent<Rigidbody>().velocity.z);
		
		volume = (forceX <= forceZ ? forceZ : forceX);
		
		aud.volume = volume / divider;
		
		aud.PlayOneShot(aClip);
	}
	
	public void PlayAudioV(AudioClip aClip,int divider){
		// Volume is vertical speed divided by divider: landing at vy = -5 with divider 10 gives
		// 0.5.
		forceY = (gameObject.GetComponent<Rigidbody>().velocity.y <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.y) : gameObject.GetComponent<Rigidbody>().velocity.y);
		
		volume = forceY;
		
		aud.volume = volume / divider;
		
		aud.PlayOneShot(aClip);
	}
}
