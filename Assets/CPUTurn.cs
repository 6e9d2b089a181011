/*
 * Plays the computer's turn. Update polls the shared CPUGameController.cpuTurn flag and clears it
 * so the turn starts once. It then runs TurnA when gameType is 1, or TurnB otherwise. Both
 * coroutines collect "Enemy" and "Player"-tagged pawns, wait half a second, pick the enemy pawn
 * nearest any player pawn and fire it with an impulse and a sound. They then reset moveCount and
 * set blackTurns, and after 0.2 seconds they mark the pawn as moving and clear startCalc.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CPUTurn : MonoBehaviour
{
	public GameObject[] blackPawns;

	public GameObject[] bluePawns;

	private Vector3 fVector;

	float fDistance;

	/// <summary>
	/// Pawn indices are stored as floats and cast back to int where they are used.
	/// </summary>
	float blackIndex;

	float blueIndex;

	float rand;

	float minForce;

	float maxForce;

	float minValue;

	public CPUTurn()
	{
		rand = 0.2f;
		minForce = 70;
		maxForce = 100;
		// Ceiling on squared distance for the nearest-pair search, so only pairs closer than about
		// 31.6 units qualify. It is restored after each turn because the search lowers it.
		minValue = 1000;
	}

	void Start()
	{
	}

	void  Update()
	{
		if (CPUGameController.cpuTurn)
		{
			CPUGameController.cpuTurn = false;
			if (CPUGameController.gameType == 1)
			{
				StartCoroutine(TurnA());
			}
			else
			{
				StartCoroutine(TurnB());
			}
		}
	}

	public virtual System.Collections.IEnumerator TurnA()
	{
		blackPawns = GameObject.FindGameObjectsWithTag("Enemy");
		bluePawns = GameObject.FindGameObjectsWithTag("Player");
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < blackPawns.Length; i++)
		{
			for (int j = 0; j < bluePawns.Length; j++)
			{
				// Brute-force search over every enemy/player pair. Comparing squared lengths
				// avoids a square root per pair.
				Vector3 tVec = bluePawns[j].transform.position - blackPawns[i].transform.position;
				fDistance = tVec.sqrMagnitude;
				if (fDistance < minValue)
				{
					fVector = tVec.normalized;
					minValue = fDistance;
					blackIndex = i;
					blueIndex = j;
				}
			}
		}
		// Shot strength grows with distance. Pawns 6 units apart give 90, while 3 units gives 45,
		// which is raised to the floor of 70.
		float force = Mathf.Sqrt(minValue) * 15;
		// Up to 0.2 of jitter on x and z makes the aim imprecise.
		var randVector = new Vector3(UnityEngine.Random.Range(-rand, rand), 0.0f, UnityEngine.Random.Range(-rand, rand));
		if (force < minForce)
		{
			force = minForce;
		}
		if (blackPawns.Length > 0 && bluePawns.Length > 0)
		{
			float forceX = fVector.x <= 0 ? -fVector.x : fVector.x;
			float forceZ = fVector.z <= 0 ? -fVector.z : fVector.z;
			float volume = forceX <= forceZ ? forceZ : forceX;
			blackPawns[(int)blackIndex].GetComponent<AudioSource>().volume = volume;
			blackPawns[(int)blackIndex].GetComponent<AudioSource>().Play();
			blackPawns[(int)blackIndex].GetComponent<Rigidbody>().AddForce((fVector + randVector) * force, ForceMode.Impulse);
			CPUGameController.moveCount = 0;
			CPUGameController.blackTurns = true;
			// The delay keeps EnemyController from seeing the still-zero velocity and ending the
			// move before physics applies the impulse.
			yield return new WaitForSeconds(0.2f);
			var eController = (EnemyController)blackPawns[(int)blackIndex].GetComponent(typeof(EnemyController));
			eController.isMove = true;
			CPUGameController.startCalc = false;
		}
		minValue = 1000;
	}

	public virtual System.Collections.IEnumerator TurnB()
	{
		blackPawns = GameObject.FindGameObjectsWithTag("Enemy");
		bluePawns = GameObject.FindGameObjectsWithTag("Player");
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < blackPawns.Length; i++)
		{
			for (int j = 0; j < bluePawns.Length; j++)
			{
				Vector3 tVec = bluePawns[j].transform.position - blackPawns[i].transform.position;
				fDistance = tVec.sqrMagnitude;
				if (fDistance < minValue)
				{
					fVector = tVec.normalized;
					minValue = fDistance;
					blackIndex = i;
				}
			}
		}
		// The int overload of Range excludes the upper bound, so any player pawn can be the
		// target. The nearest player is not used for aiming here.
		blueIndex = UnityEngine.Random.Range(0, bluePawns.Length);
		if (blackPawns.Length > 0 && bluePawns.Length > 0)
		{
			Vector3 tempVector = bluePawns[(int)blueIndex].transform.position - blackPawns[(int)blackIndex].transform.position;
			fVector = tempVector.normalized;
			float forceX = fVector.x <= 0 ? -fVector.x : fVector.x;
			float forceZ = fVector.z <= 0 ? -fVector.z : fVector.z;
			float volume = forceX <= forceZ ? forceZ : forceX;
			blackPawns[(int)blackIndex].GetComponent<AudioSource>().volume = volume;
			blackPawns[(int)blackIndex].GetComponent<AudioSource>().Play();
			// Uses a fixed strength with no jitter, unlike TurnA.
			blackPawns[(int)blackIndex].GetComponent<Rigidbody>().AddForce(fVector * 120, ForceMode.Impulse);
			CPUGameController.moveCount = 0;
			CPUGameController.blackTurns = true;
			yield return new WaitForSeconds(0.2f);
			var eController = (EnemyController)blackPawns[(int)blackIndex].GetComponent(typeof(EnemyController));
			eController.isMove = true;
			CPUGameController.startCalc = false;
		}
		minValue = 1000;
	}
}
