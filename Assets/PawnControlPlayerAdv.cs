/*
 * Tracks the shot pawn for the round judge. It is added once to GameControllerAdv.pMoveCount in
 * two cases: contact with a "Pawn", a "Player" or an object named "Blue" while the round is live,
 * or isMove being set by the selection script. When its x and z velocity reach zero, it leaves the
 * count and raises startCalc so the controller judges the shot. Falling onto a "Table" object sets
 * gameOver and triggers the judge at once, ending the round as a loss.
 */
using UnityEngine;

[System.Serializable]
public class PawnControlPlayerAdv : MonoBehaviour {

	public AudioClip fxHitted;
	public AudioClip fxDropped;
	public GameObject FX;
	public bool isMove;		

	private bool wasCounted;
	private bool wasFault;
	private bool destroy;
	private bool enemyCalc;
	private float forceX;
	private float forceY;
	private float forceZ;
	private float volume;
	
	private AudioSource aud;
	
    void Start() {
    aud = GetComponent<AudioSource>();
    }

    void OnCollisionEnter (Collision collision) {
        if (GameControllerAdv.startGame) {
	        if (collision.gameObject.tag == "Player") PlayAudio(fxHitted, 15);
	        if (collision.gameObject.name == "Board") PlayAudioV(fxDropped, 10);
	        
	        if (collision.gameObject.tag == "Pawn" || collision.gameObject.tag == "Player" || collision.gameObject.name == "Blue") {
	            isMove = true;
	            	if (!wasCounted) {
	            	GameControllerAdv.pMoveCount++;
	            	wasCounted = true;
	            	}
            }
        }
		
		if (collision.gameObject.tag == "Table") {
				PlayAudioV(fxDropped,15);
				destroy = true;
				isMove = false;

		// wasFault makes the loss handling run once. The counter is lowered only if this pawn was
		// counted, so pMoveCount can return to zero and Calc can start.
		if (!wasFault) {
			wasFault = true;
			GameControllerAdv.gameOver = true;
			if (wasCounted) GameControllerAdv.pMoveCount--;
			GameControllerAdv.startCalc = true;
			}
		
		// With wasCounted left true, a later isMove does not add the pawn again, and destroy stops
		// Update from lowering the count.
		wasCounted = true;
				}		
    }

    void Update() {
    if (isMove) {
		if (!wasCounted) {
			GameControllerAdv.pMoveCount++;
			wasCounted = true;
		}
	    if (!destroy)
		if (GetComponent<Rigidbody>().velocity.x == 0) 
		if (GetComponent<Rigidbody>().velocity.z == 0) {
		    isMove = false;			
		    if (wasCounted) {
			GameControllerAdv.pMoveCount--;
			wasCounted = false;
    		}			
			// startCalc is raised whenever this pawn stops, but the controller still waits for
			// moveCount to reach zero before judging.
			GameControllerAdv.startCalc = true;
			}
    	}
    }
   	
   	public void PlayAudio(AudioClip aClip, int divider) {     
		forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
		forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
		
		// Volume is the larger horizontal speed over divider; a speed of 3 with divider 15 gives
		// 0.2.
		volume = forceX <= forceZ ? forceZ : forceX;
    	aud.volume = volume/divider;
		aud.PlayOneShot(aClip);     
     }
    
	public void PlayAudioV(AudioClip aClip, int divider) {     
		forceY =  GetComponent<Rigidbody>().velocity.y <= 0 ?
				-GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
		
		// Only vertical speed counts here; falling at 5 with divider 10 gives 0.5.
		volume = forceY;
    	aud.volume = volume/divider;
		aud.PlayOneShot(aClip);     
     }
    
}
