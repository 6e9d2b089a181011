/*
 * Swings a baffle when triggered through IButton. Action chooses RotateLeft or RotateRight by
 * leftRotate. Each coroutine turns the object 3 degrees per frame about its local z axis until its
 * y angle, read as -180..180, passes the limit. Action(float) first replaces both limits with the
 * given angle.
 */
using UnityEngine;
using System.Collections;

public class aBaffle : MonoBehaviour, IButton {

	private float startAngle;
	public float leftAngle = -45;
	public float rightAngle = 45;
	public bool leftRotate;

	public void Start() {
	startAngle = transform.eulerAngles.y;	
	}
	
	public void Action(float angle) {
	leftAngle = angle;
	rightAngle = angle;
	Action();
	}
	
	public void Action() {
		if (leftRotate) {
		// The sign of the limit sets the turn direction, so a negative limit reverses the spin.
		float sign  =  Mathf.Sign(leftAngle);
		StartCoroutine(RotateLeft(sign));
		} else {
		float sign  =  Mathf.Sign(rightAngle);
		StartCoroutine(RotateRight(sign));
		}
	}
	
	public void Recoil() {
	}

	public IEnumerator RotateRight(float sign) {
		while (Mathf.DeltaAngle(0, transform.eulerAngles.y)<rightAngle) {
			transform.Rotate(new Vector3(0, 0, 3*sign));
			yield return null;
		}
	}
	
	public IEnumerator RotateLeft(float sign) {
		while (Mathf.DeltaAngle(0, transform.eulerAngles.y)>leftAngle) {
			transform.Rotate(new Vector3(0, 0, -3*sign));
			yield return null;
		}
	}	

}
