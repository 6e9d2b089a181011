/*
 * A "Player" hitting the flag knocks it with a random push, zeroes the turns and starts Fault. The
 * static fail flag, reset in Start, limits this to once per scene load.
 */
using UnityEngine;

public class aFlag : MonoBehaviour {

    private GameControllerAdv gc;
	public static bool fail;
	
	void Start () {
	fail = false;
    gc= Camera.main.GetComponent<GameControllerAdv>();
	}
	
	void OnCollisionEnter (Collision other) {
	if (other.collider.tag=="Player") {
	GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-10, 10),Random.Range(-10, 10),30));
	gc.turns = 0;
	if (!fail)
	StartCoroutine(gc.Fault());	
	fail = true;	
		}
	}
	
	
}
