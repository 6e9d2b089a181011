/*
 * The first "Player" to enter switches on the lamp and calls Action on control's IButton; played
 * blocks any repeat.
 */
using UnityEngine;

public class aButton : MonoBehaviour {

	 public Light lamp;
	 public GameObject control;
	 private bool played = false;
	
void OnTriggerEnter (Collider other) {
if (other.tag=="Player" && !played) {
played = true;
lamp.enabled = true;
control.GetComponent<IButton>().Action();
	}
}
}
