/*
 * Mirrors EnemyController for the human player's pawns, using pMoveCount and playerCollide in
 * place of moveCount and enemyCollide. A collision during the game, or motion after a shot, adds
 * the pawn to pMoveCount once. When its velocity reaches zero, StartCalc takes it off again 0.4
 * seconds later and raises startCalc. A pawn that lands on the table is retagged "Droped", spawns
 * an effect half a unit above itself and is destroyed after half a second.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
	public GameObject FX;

	public AudioClip fxSlide;

	public AudioClip fxHitted;

	public AudioClip fxDropped;

	public bool isMove;

	public bool wasCounted;

	private bool isTable;

	private bool playerCounted;

	private bool destroy;

	private bool destroyed;

	private bool enemyCalc;

	private bool oneMove;

	float forceX;

	private int count;

	float forceY;

	float forceZ;

	float volume;

	private Quaternion startRotation;

	private CPUGameController gController;

	void Start()
	{
		gController = (CPUGameController)Camera.main.GetComponent(typeof(CPUGameController));
		// GetInt returns 0 when the key is absent, so sound stays on by default.
		if (PlayerPrefs.GetInt("FX_OFF") == 1)
		{
			GetComponent<AudioSource>().mute = true;
		}
	}

	public virtual System.Collections.IEnumerator OnCollisionEnter(Collision collision)
	{
		if (CPUGameController.startGame)
		{
			if(!wasCounted)
            {
				CPUGameController.pMoveCount++;
				wasCounted = true;
				isMove = true;
            }
			if(collision.gameObject.tag == "Player")
				PlayAudio(fxHitted, 15);
			if (collision.gameObject.name == "Board")
				PlayAudioV(fxDropped, 10);
			if (collision.gameObject.tag == "Table")
			{
				PlayAudioV(fxDropped, 15);
				if(!isTable)
                {
					// Retagging stops CPUTurn and CPUHighlightSelect, which both look for the
					// "Player" tag, from treating this pawn as live.
					tag = "Droped";
					isTable = true;
					CPUGameController.playerCollide = true;
					// The count is undone here because the pawn is destroyed before StartCalc
					// could do it.
					if (wasCounted)
                    {
						CPUGameController.pMoveCount--;
						CPUGameController.startCalc = true;
					}
				}
				if (collision.gameObject.name == "Wall")
					Destroy(gameObject);
				yield return new WaitForSeconds(0.5f);
				Instantiate(FX, transform.position + new Vector3(0.0f,0.5f,0.0f), Quaternion.identity);
				Destroy(gameObject);
			}
		}
		if (collision.gameObject.name == "Enemy(Clone)")
		{
			// Avoids a second decrement for a pawn whose table landing already made one.
			if (wasCounted && !isTable)
			{
				CPUGameController.pMoveCount--;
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
					CPUGameController.pMoveCount++;
					wasCounted = true;
				}
			}
				
			if (GetComponent<Rigidbody>().velocity == Vector3.zero)
			{
				// Clearing isMove first keeps StartCalc from being started again on later frames.
				isMove = false;
				GetComponent<AudioSource>().clip = fxSlide;
				StartCoroutine(StartCalc());
			}
		}
	}

	public virtual System.Collections.IEnumerator StartCalc()
	{
		yield return new WaitForSeconds(0.4f);
		// Only a counted pawn is subtracted, so a pawn that never moved does not lower pMoveCount.
		if (wasCounted)
			CPUGameController.pMoveCount--;
		CPUGameController.startCalc = true;
		wasCounted = false;
	}

	public virtual void PlayAudio(AudioClip aClip, int divider)
	{
		// Example: velocity (-4, 0, 3) with divider 15 gives max(4, 3) / 15, about 0.27.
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
		forceY = GetComponent<Rigidbody>().velocity.y <= 0 ? -GetComponent<Rigidbody>().velocity.y : GetComponent<Rigidbody>().velocity.y;
		volume = forceY;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = (volume / divider);
		GetComponent<AudioSource>().clip = aClip;
		GetComponent<AudioSource>().Play();
	}
}
