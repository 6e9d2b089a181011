/*
 * Drives an enemy pawn's collision sounds, scoring and removal, and keeps the static
 * GameControllerTO counters in step with its motion. Update adds the pawn to moveCount once while
 * it moves horizontally and releases that count when X and Z velocity both return to zero.
 * OnCollisionEnter runs as a coroutine. After the game starts, the first Table contact scores 500,
 * retags the pawn and adjusts the counters, then spawns FX and destroys the pawn half a second
 * later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[Serializable]
public class PawnControlEnemyTO : MonoBehaviour
{
    public GameObject FX;
    public AudioClip fxHitted;
    public AudioClip fxDroped;
    bool isCollide;
    bool destroy;
    /// <summary>
    /// True while this pawn holds one unit of GameControllerTO.moveCount, so the count is never
    /// added twice.
    /// </summary>
    bool wasCounted;
    bool isTable;
    /// <summary>
    /// Guards the Table branch so repeated contacts during the half-second wait cannot score again.
    /// </summary>
    bool destroyed;
    bool oneMove;
    float forceX;
    float forceZ;
    float volume;
    AudioSource aud;
    public virtual void Start()
    {
        aud = GetComponent<AudioSource>();
    }
    public virtual void PlayAudio(AudioClip aClip, int divider)
    {
        // Volume is the larger of |vx| and |vz| divided by divider; velocity (-3, 0, 1.5) with
        // divider 15 gives 3 / 15 = 0.2.
        forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
        forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
        volume = forceX <= forceZ ? forceZ : forceX;
        aud.volume = volume / divider;
        aud.PlayOneShot(aClip);
    }
    public virtual IEnumerator OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            PlayAudio(fxHitted, 15);
        }
        if (GameControllerTO.startGame)
        {
            if (!wasCounted)
            {
                GameControllerTO.moveCount++;
                wasCounted = true;
            }
            if (collision.gameObject.tag == "Table")
            {
                if (!destroyed)
                {
                    PlayAudio(fxDroped, 10);
                    GameControllerTO.score += 500;
                    destroy = true;
                    if (GameControllerTO.score >= 50000)
                    {
                        Social.ReportProgress(Globals.achievement_hard_strike, 100.0f, (bool result) =>
                        {
                            if (result) Debug.Log("Successfully reported achievement progress");
                            else Debug.Log("Failed to report achievement");
                        });
                    }
                    // First Table contact takes the pawn out of play: moveCount is decremented to
                    // undo its count, maxCombo grows and the new tag marks it as dropped.
                    if (!isTable)
                    {
                        tag = "Droped";
                        GameControllerTO.maxCombo++;
                        GameControllerTO.moveCount--;
                        isCollide = false;
                        isTable = true;
                    }
					if(collision.gameObject.name == "Wall")
						Destroy(gameObject);
                    destroyed = true;
                    // Delay lets the drop sound play before FX appears at the pawn's position.
                    yield return new WaitForSeconds(0.5f);
                    Instantiate(FX, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
            }
        }
        if(collision.gameObject.name == "PawnsBoard")
		Destroy(gameObject);
    }
    public virtual void Update()
    {
        if(GetComponent<Rigidbody>().velocity.x != 0 || GetComponent<Rigidbody>().velocity.z != 0 && !oneMove)
        {
			if(!wasCounted)
			{ GameControllerTO.moveCount++;
			  wasCounted = true; 
			}
			isCollide = true;
            oneMove = true;
        }
        // Only an undropped pawn whose X and Z velocity are both exactly zero releases its count
        // and can be counted again.
        if(isCollide && !isTable && !destroy)
		if(GetComponent<Rigidbody>().velocity.x == 0)
		if(GetComponent<Rigidbody>().velocity.z == 0)
        {
					isCollide = false;
					oneMove = false;
					GameControllerTO.moveCount--;
					wasCounted = false;
        }
    }
}
