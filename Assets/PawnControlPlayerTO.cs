/*
 * Tracks the player's pawn: plays collision sounds scaled by speed, counts it in
 * GameControllerTO.pMoveCount while it moves and ends the game when it lands on the Table. Contact
 * with a Pawn or Player sets isMove. Update then waits until X and Z velocity are both zero,
 * releases the count and sets startCalc on the GameControllerTO found on the main camera. Start
 * must run before collisions or Update use aud and gController.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PawnControlPlayerTO : MonoBehaviour
{
    bool wasCounted;
	public bool isMove;
    bool destroy;
    public GameObject FX;
    public AudioClip fxSlide;
    public AudioClip fxHitted;
    public AudioClip fxDropped;
    GameControllerTO gController;
    float forceX;
    float forceY;
    float forceZ;
    float volume;
    AudioSource aud;
    public virtual void Start()
    {
        gController = (GameControllerTO)Camera.main.GetComponent(typeof(GameControllerTO));
        aud = GetComponent<AudioSource>();
    }
    public virtual void PlayAudio(AudioClip aClip, int divider)
    {
        forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
        forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
        volume = forceX <= forceZ ? forceZ : forceX;
        aud.volume = volume / divider;
        aud.PlayOneShot(aClip);
    }
    public virtual void PlayAudioV(AudioClip aClip, int divider)
    {
        // Only vertical speed sets a landing sound's volume; a fall at -4 with divider 10 gives 4
        // / 10 = 0.4.
        forceY = GetComponent<Rigidbody>().velocity.y <= 0 ? -GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
        volume = forceY;
        aud.volume = volume / divider;
        aud.PlayOneShot(aClip);
    }
    public virtual IEnumerator OnCollisionEnter(Collision collision)
    {
        if (GameControllerTO.startGame)
        {
            if (collision.gameObject.tag == "Player")
            {
                PlayAudio(fxHitted, 15);
            }
            if (collision.gameObject.name == "Board")
            {
                PlayAudioV(fxDropped, 10);
            }
            if (collision.gameObject.tag == "Pawn" || collision.gameObject.tag == "Player")
            {
                isMove = true;
                // wasCounted stays set until Update sees the pawn stop, so one movement adds to
                // pMoveCount only once.
                if (!wasCounted)
                {
                    GameControllerTO.pMoveCount++;
                    wasCounted = true;
                }
            }
            if (collision.gameObject.tag == "Table")
            {
                PlayAudioV(fxDropped, 15);
                destroy = true;
                isMove = false;
				// A Wall hit sets gameOver and requests destruction right away.
				if(collision.gameObject.name == "Wall")
				{
					GameControllerTO.gameOver = true;
					Destroy(gameObject);
				}
                // Otherwise the one-second delay lets the drop sound play before the game is
                // flagged over and FX replaces the pawn.
                yield return new WaitForSeconds(1);
				GameControllerTO.gameOver = true;
                Instantiate(FX, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }
    public virtual void Update()
    {
        if (isMove)
        {
            if (!wasCounted)
            {
                GameControllerTO.pMoveCount++;
                wasCounted = true;
            }
            // Once the pawn has hit the Table, destroy skips the stop check, so a dropped pawn
            // never sets startCalc.
            if (!destroy)
            if (GetComponent<Rigidbody>().velocity.x == 0)
            if (GetComponent<Rigidbody>().velocity.z == 0)
            {
                isMove = false;
                if (wasCounted)
                {
                    GameControllerTO.pMoveCount--;
                    wasCounted = false;
                }
                gController.startCalc = true;
                // Stores the slide clip as the default clip; the PlayOneShot calls above pass
                // their own clips.
                aud.clip = fxSlide;
            }
        }
    }
}
