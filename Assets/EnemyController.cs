/*
 * Tracks an enemy pawn's motion and fate through the shared counters in CPUGameController. Its
 * first collision, or any movement after a shot, adds one to moveCount. When the body comes to
 * rest, StartCalc removes that count 0.4 seconds later and raises startCalc. A pawn that falls
 * onto the table is retagged "Droped", counted in maxCombo, replaced by an effect and destroyed.
 * Impact sounds scale with velocity.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyController : MonoBehaviour
{
	public GameObject FX;

	public AudioClip fxSlide;

	public AudioClip fxHitted;

	public AudioClip fxDroped;

	public bool isMove;

	public bool wasCounted;

	private CPUGameController gController;

	private bool destroy;

	private bool destroyed;

	private bool oneMove;

	private bool isTable;

	private int count;

	float forceX;

	float forceY;

	float forceZ;

	float volume;

	void Start()
	{
		gController = (CPUGameController)Camera.main.GetComponent(typeof(CPUGameController));
		if (PlayerPrefs.GetInt("FX_OFF") == 1)
		{
			GetComponent<AudioSource>().mute = true;
		}
	}

	/// <summary>
	/// Returning IEnumerator lets Unity run this collision handler as a coroutine, so it can wait
	/// before destroying the pawn.
	/// </summary>
	public virtual System.Collections.IEnumerator OnCollisionEnter(Collision collision)
	{
		if (CPUGameController.startGame)
		{
			// wasCounted keeps a pawn from adding to moveCount more than once per move.
			if(!wasCounted)
            {
				CPUGameController.moveCount++;
				wasCounted = true;
				isMove = true;
            }

			if(collision.gameObject.tag == "Player")
				PlayAudio(fxHitted, 15);
			if (collision.gameObject.name == "Board")
				PlayAudioV(fxDroped, 10);
			if (collision.gameObject.tag == "Table")
			{
				PlayAudioV(fxDroped, 15);
				if(!isTable)
                {
					isTable = true;
					CPUGameController.enemyCollide = true;
					// Retagging removes the pawn from later "Enemy" tag searches, such as
					// CPUTurn's choice of shooter.
					tag = "Droped";
					CPUGameController.maxCombo++;
					// The count is taken back here because the pawn is destroyed before StartCalc
					// could do it.
					if(wasCounted)
                    {
						CPUGameController.moveCount--;
						CPUGameController.startCalc = true;
                    }
                }
				if (collision.gameObject.name == "Wall")
					Destroy(gameObject);
				// The half-second delay lets the drop sound play before the effect spawns and the
				// pawn is destroyed.
				yield return new WaitForSeconds(0.5f);
				Instantiate(FX, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}

		if (collision.gameObject.name == "Enemy(Clone)")
		{
			// Skips the decrement when the table branch has already made it.
			if (wasCounted && !isTable)
			{
				CPUGameController.moveCount--;
				CPUGameController.startCalc = true;
			}
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (isMove)
		{
			if (GetComponent<Rigidbody>().velocity != Vector3.zero)
			{
				if(!wasCounted)
                {
					CPUGameController.moveCount++;
					wasCounted = true;
				}
			}
				
			// The move ends only once the velocity is exactly zero.
			if (GetComponent<Rigidbody>().velocity == Vector3.zero)
			{
				GetComponent<AudioSource>().clip = fxSlide;
				isMove = false;
				StartCoroutine(StartCalc());
			}
		}
	}

	public virtual System.Collections.IEnumerator StartCalc()
	{
		yield return new WaitForSeconds(0.4f);
		if (wasCounted)
			CPUGameController.moveCount--;
		CPUGameController.startCalc = true;
		wasCounted = false;
	}

	public virtual void PlayAudio(AudioClip aClip, int divider)
	{
		// Volume is the larger absolute horizontal speed divided by divider: velocity (6, 0, -9)
		// with divider 15 gives 0.6.
		forceX = GetComponent<Rigidbody>().velocity.x <= 0 ? -GetComponent<Rigidbody>().velocity.x : GetComponent<Rigidbody>().velocity.x;
		forceZ = GetComponent<Rigidbody>().velocity.z <= 0 ? -GetComponent<Rigidbody>().velocity.z : GetComponent<Rigidbody>().velocity.z;
		volume = forceX <= forceZ ? forceZ : forceX;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = (volume / divider);
		GetComponent<AudioSource>().clip = aClip;
		GetComponent<AudioSource>().Play();
	}

	public virtual void PlayAudioV(AudioClip aClip, int divider)
	{
		// Uses vertical speed only: falling at 5 with divider 10 gives 0.5.
		forceY = GetComponent<Rigidbody>().velocity.y <= 0 ? -GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
		volume = forceY;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = (volume / divider);
		GetComponent<AudioSource>().clip = aClip;
		GetComponent<AudioSource>().Play();
	}
}
