/*
 * Tracks one target pawn for the round judge. Its first collision or horizontal motion adds it to
 * GameControllerAdv.moveCount, and coming to rest in x and z removes it again, so the count
 * returns to zero once all pawns have stopped. Landing on a "Table" object retags it "Droped" and
 * takes it out of the count for good. Unless dontFall is set, that landing also records that the
 * shot knocked something off. Impact sounds scale with the pawn's speed.
 */
using UnityEngine;

[System.Serializable]
public class PawnControlEnemyAdv : MonoBehaviour {

	public AudioClip fxHitted;
	public AudioClip fxDroped;
	public bool dontFall;

    private bool isCollide;
    private bool destroy;
    private bool destroyed;
    private bool wasCounted;
	private bool oneMove;
	private bool isTable;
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
			if (collision.gameObject.name == "Board") PlayAudioV(fxDroped, 10);
			// wasCounted keeps each pawn from adding more than one to moveCount until it stops.
			if (!wasCounted) {
				GameControllerAdv.moveCount++;
				wasCounted = true;
			}

			if (collision.gameObject.tag == "Table" && !destroyed) {
				PlayAudioV(fxDroped,15);
				destroy = true;
				// isTable makes the retag and decrement happen once even if the table is hit
				// again; destroy also stops Update from decrementing a second time.
				if (!isTable) {
					tag = "Droped";
					if (!dontFall) GameControllerAdv.collide = true;
					GameControllerAdv.moveCount--;
					isCollide = false;
					isTable = true;
				}
				destroyed = true;				
			}
		}
    }
    
    void Update() {
        if (GetComponent<Rigidbody>().velocity.x != 0 || GetComponent<Rigidbody>().velocity.z != 0 && !oneMove) {
	        if (!wasCounted) {
				GameControllerAdv.moveCount++;
				wasCounted = true;
			}
            isCollide = true;
            oneMove = true;
        }

        if (isCollide && !isTable && !destroy) {
		// Only an exact zero in both x and z ends the motion; wasCounted is then cleared so the
		// next push counts again.
		if (GetComponent<Rigidbody>().velocity.x == 0) {
		if (GetComponent<Rigidbody>().velocity.z == 0) {
            isCollide = false;
			oneMove = false;
			GameControllerAdv.moveCount--;
			wasCounted = false;
			}
			}
        }
    }   
     
   	public void PlayAudio(AudioClip aClip, int divider) {     
		forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
		forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
		
		// Volume is the larger horizontal speed over divider; a speed of 6 with divider 15 gives
		// 0.4.
		volume = forceX <= forceZ ? forceZ : forceX;
    	aud.volume = volume/divider;
		aud.PlayOneShot(aClip);     
     }
    
	public void PlayAudioV(AudioClip aClip, int divider) {     
		forceY =  GetComponent<Rigidbody>().velocity.y <= 0 ?
				-GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
		
		volume = forceY;
    	aud.volume = volume/divider;
		aud.PlayOneShot(aClip);     
     }
    
}
