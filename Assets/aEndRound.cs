/*
 * Action sets failOverride on the camera's GameControllerAdv, so the next Calc treats the round as
 * cleared whatever pawns remain.
 */
using UnityEngine;

public class aEndRound : MonoBehaviour, IButton {

    private GameControllerAdv gc;
	
	void Start() {
	gc= Camera.main.GetComponent<GameControllerAdv>();
	}	
	
	public void Action() {
	gc.failOverride = true;
	}

	public void Recoil() {
	}
		
	public void Action(float @params) {
	}
}
