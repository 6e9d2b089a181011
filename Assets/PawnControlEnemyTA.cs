using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PawnControlEnemyTA : MonoBehaviour
{
	public AudioClip fxHitted;
	public AudioClip fxDroped;
	public GameObject FX;

	private bool counted;
	private float forceX;
	private float forceZ;
	private float volume;
	private AudioSource aud;


	public virtual void Start()
	{
		aud = GetComponent<AudioSource>();
	}


	/// <summary>
	/// Unity runs this collision handler as a coroutine, so the half-second wait below pauses only
	/// this pawn's table-drop sequence.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
			PlayAudio(fxHitted, 15);

		if (collision.gameObject.tag == "Table")
		{
			PlayAudio(fxDroped, 10);

			if (!counted)
			{
				// The flag limits the retag and recount to the first table contact, even when the
				// pawn bounces.
				counted = true;
				tag = "Droped";
				// The tag changes before the count, so this pawn is not counted as "Pawn".
				GameControllerTA.pawnCount = GameObject.FindGameObjectsWithTag("Pawn").Length;
			}

			if(collision.gameObject.name == ("Wall"))
				Destroy(this.gameObject);

			yield return new WaitForSeconds(0.5f);
			Instantiate(FX, this.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}

		if (collision.gameObject.name == ("PawnBoard"))
			Destroy(this.gameObject);
	}


	public virtual void PlayAudio(AudioClip aClip, int divider)
	{
		// Loudness is the larger of the absolute X and Z speeds divided by divider. For example,
		// velocity (-3, 0, 6) with divider 15 gives a volume of 6 / 15 = 0.4.
		forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
		forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
		volume = forceX <= forceZ ? forceZ : forceX;

		aud.volume = volume / divider;
		aud.PlayOneShot(aClip);
	}
}
