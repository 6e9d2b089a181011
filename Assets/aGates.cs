/*
 * Plays the "GateOpen" animation forward on Action and backward on Recoil, so a target can close
 * the gates again.
 */
using UnityEngine;

public class aGates : MonoBehaviour, IButton {
    private Animation anim;

	void Start() {
	anim = GetComponent<Animation>();
	}
	
	public void Action() {
	anim["GateOpen"].speed = 1;
	anim.Play();
	}
	
	public void Recoil() {
	anim["GateOpen"].speed = -1;
	anim.Play();
	}
	
	public void Action(float @params) {
	}
	
}
