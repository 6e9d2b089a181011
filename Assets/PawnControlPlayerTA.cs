/*
 * Plays impact sounds for a pawn, louder the faster it moves, while the game is running. On its
 * first hit with a Table-tagged object, it retags the pawn and recounts the remaining players.
 * After half a second it spawns the effect and removes the pawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PawnControlPlayerTA : MonoBehaviour 
{
	bool counted = false;

	public AudioClip fxSlide;
	public AudioClip fxHitted;
	public AudioClip fxDropped;
	public GameObject FX;
	float forceX = 0f;
	float forceY = 0f;
	float forceZ = 0f;
	float volume = 0f;

	private AudioSource aud;

	public void Start()
	{
		aud = GetComponent<AudioSource>();
	}

	public IEnumerator OnCollisionEnter(Collision collision)
	{
		if (GameControllerTA.startGame)
		{
			if (collision.gameObject.tag == "Player")	PlayAudio (fxHitted, 15);

			if (collision.gameObject.name == "Board")	PlayAudioV (fxDropped, 10);

			if (collision.gameObject.tag == "Table")
			{
				PlayAudioV (fxDropped, 15);
				// The counted flag limits the retag and recount to the first table hit. Retagging
				// first keeps this pawn out of the Player count.
				if(!counted)
				{
					counted = true;
					tag = "Droped";
					GameControllerTA.playerCount = GameObject.FindGameObjectsWithTag("Player").Length;
				}

				if (collision.gameObject.name == "Wall")
				{
					Destroy(gameObject);
				}
				yield return new WaitForSeconds(0.5f);
				Instantiate(FX, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}

	public virtual void PlayAudio(AudioClip aClip, int divider)
	{
		// Uses the larger horizontal speed. For example, velocity (-3, 0, 2) with divider 15 gives
		// a volume of 0.2.
		forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
		forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
		volume = forceX <= forceZ ? forceZ : forceX;
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}

	public virtual void PlayAudioV(AudioClip aClip, int divider)
	{
		// Uses only vertical speed. For example, a fall at -5 with divider 10 gives a volume of
		// 0.5.
		forceY = GetComponent<Rigidbody>().velocity.y <= 0 ? -GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
		volume = forceY;
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}
}
