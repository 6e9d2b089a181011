/*
 * Acts as a pressure target. A "Player" or "Pawn" entering turns it green; if something is still
 * inside half a second later, it calls Action on control's IButton once, passing @params when
 * non-zero. Leaving turns it red and, if it had fired, calls Recoil so it can fire again.
 */
using UnityEngine;
using System.Collections;

public class aTarget : MonoBehaviour {

	public Texture2D red;
	public Texture2D green;
	public float @params;
	public GameObject control;
	private bool stay = false;
	private bool played;
	private Renderer rend;
	
	void Start() {
	rend = GetComponent<Renderer>();
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag=="Player" || other.tag=="Pawn") {
		rend.material.mainTexture = green;
		stay = true;
		StartCoroutine(CheckStay());
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag=="Player" || other.tag=="Pawn") {
			rend.material.mainTexture = red;
			stay = false;
			if (played) {			
			played = false;
			control.GetComponent<IButton>().Recoil();
			}
		}
	}
	
	public IEnumerator CheckStay() {
	yield return new WaitForSeconds(0.5f);
	// stay is one flag for all objects, so any exit during the wait cancels the pending action.
	if (stay && !played)	{
	played = true;
	if (@params != 0)
	control.GetComponent<IButton>().Action(@params);
	else control.GetComponent<IButton>().Action();
	}
			
	}
	
}
