/*
 * Handles sound and move bookkeeping for one enemy pawn in challenge mode. Collisions and
 * per-frame velocity checks adjust the shared static GameControllerChallenge.moveCount. The
 * wasCounted flag keeps each pawn to at most one unit at a time, so the counter tracks pawns still
 * in motion. Hitting the Table retags the pawn Droped, raises the shared collide flag and removes
 * its unit for good. Impact sounds scale with the Rigidbody velocity.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PawnControlEnemyChallenges : MonoBehaviour
{
	public AudioClip fxHitted;
	public AudioClip fxDroped;

	private bool isCollide = false;
	private bool destroy = false;
	private bool destroyed = false;
	private bool wasCounted = false;
	private bool oneMove = false;
	private bool isTable = false;
	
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
			if(collision.gameObject.tag == "Player")
				PlayAudio(fxHitted,15);
			
			if(collision.gameObject.name == "Board")
				PlayAudioV(fxDroped,10);	
					
			if(!wasCounted){
				GameControllerChallenge.moveCount++;
				wasCounted = true;
			}
			
			// destroyed limits this to the first Table contact. The increment just above has
			// already set wasCounted, so the decrement here balances it.
			if(collision.gameObject.tag == "Table" && !destroyed){
				PlayAudioV(fxDroped,15);	
				destroy = true;	
				if(!isTable){
					tag = "Droped";
					GameControllerChallenge.collide = true;
					GameControllerChallenge.moveCount--;
					isCollide = false;
					isTable = true;	
				}
				
				destroyed = true;
			}
		}
		
	}
	
	public void Update(){
		
		// Because && binds tighter than ||, any nonzero x velocity enters here, and oneMove only
		// gates the case where only z is nonzero.
		if(gameObject.GetComponent<Rigidbody>().velocity.x != 0 || gameObject.GetComponent<Rigidbody>().velocity.z != 0 && !oneMove){
			if(!wasCounted){
				GameControllerChallenge.moveCount++;
				wasCounted = true;
			}
			isCollide = true;
			oneMove =true;
		} 
			
		if(isCollide && !isTable && !destroy)
			if(gameObject.GetComponent<Rigidbody>().velocity.x == 0)
				if(gameObject.GetComponent<Rigidbody>().velocity.z == 0){
					
					isCollide = false;
					oneMove = false;	
					GameControllerChallenge.moveCount--;	
					wasCounted = false;
				}
	}
	
	public void PlayAudio(AudioClip aClip, int divider){
		forceX = (gameObject.GetComponent<Rigidbody>().velocity.x <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.x) : gameObject.GetComponent<Rigidbody>().velocity.x);
		forceZ = (gameObject.GetComponent<Rigidbody>().velocity.z <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.z) : gameObject.GetComponent<Rigidbody>().velocity.z);
		
		// Volume is the larger horizontal speed divided by divider: velocity (3, 0, -6) with
		// divider 15 gives 6/15 = 0.4.
		volume = (forceX <= forceZ ? forceZ : forceX);
		
		aud.volume = volume / divider;
		
		aud.PlayOneShot(aClip);
		
	}
	
	public void PlayAudioV(AudioClip aClip, int divider){
		forceY = (gameObject.GetComponent<Rigidbody>().velocity.y <= 0 ? -(gameObject.GetComponent<Rigidbody>().velocity.y) : gameObject.GetComponent<Rigidbody>().velocity.y);
		
		volume = forceY;
		
		aud.volume = volume / divider;
		
		aud.PlayOneShot(aClip);
		
	}
}
