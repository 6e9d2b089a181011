/*
 * Opens a door through IButton. A left door turns 3 degrees per frame about local z until its y
 * angle is 90 past its start. A right door is first nudged by -1 degree, then turns -3 degrees per
 * frame while its y angle stays above 270.
 */
using UnityEngine;
using System.Collections;

public class aDoor : MonoBehaviour, IButton {

	public bool leftDoor;
	private float startAngle;
	
	void Start() {
	startAngle = transform.eulerAngles.y;	
	}
	
	public void Action() {
		if (leftDoor)
		StartCoroutine(LeftDoor());
		else {
		transform.Rotate(new Vector3(0, 0,-1));
		StartCoroutine(RightDoor());
		}
	}
	
	public void Recoil() {
	}
	
	public IEnumerator LeftDoor() {
		while (transform.eulerAngles.y-startAngle<90) {
			transform.Rotate(new Vector3(0, 0,3));
			yield return null;
		}
	}
	
	public IEnumerator RightDoor() {
		while (transform.eulerAngles.y>270) {
			transform.Rotate(new Vector3(0, 0,-3));
			yield return null;
		}
	}	

	public void Action(float @params) {
	}
}
