/*
 * Lets the player aim and power a shot by dragging from a pawn. Pressing on a collider tagged
 * "Player" while GameControllerChallenge.nextTurn is set moves the radar object under that pawn.
 * Dragging stretches, tints and turns the radar toward the cursor. Releasing clears nextTurn,
 * fires an impulse away from the cursor with strength set by the stretch, plays both sounds, and
 * starts HitTest to mark the pawn as moving.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public partial class HighlightSelectChallenge : MonoBehaviour
{ 
	private Transform radar;
	private GameObject pawnObj;

	private Vector3 vView;
	private Vector3 screenSpace;
	private Vector3 startPos;

	private float distance;

	private bool selected = false;

    private float minScale = 2.0f;
    private float maxScale = 3.0f;
	private float scale;

	private float counter;

	private int storeRound;

    private string pawnName;
	
	private float deltaScreenA;
	private float deltaScreenB;
	private float maxA;
	private float maxB;
	
	private bool enableScale = false;
	
	private bool resetCamera = false;
	
	private float startF;
	
	private float stopScale;
	
	 public void Start(){	
		 radar= transform.Find("/Player/Radar");

		 deltaScreenA = Screen.width * 0.05f;
		 deltaScreenB = Screen.width - Screen.width * 0.05f;
		 // Outer-edge bands: on a 1000-pixel-wide screen maxA is 150 and maxB is 850.
		 maxA = Screen.width * 0.15f;
		 maxB = Screen.width - Screen.width * 0.15f;
	}
	 
	 public void Update () {
			if (Input.GetMouseButton(0))
			{                                               
				RaycastHit hit = new RaycastHit();
				Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit);
				Collider col = hit.collider;
				// A missed raycast leaves hit.collider null, so clicks on empty space never
				// select.
				if(GameControllerChallenge.nextTurn && !selected && col != null && col.tag == "Player"){
					radar.position= new Vector3(col.transform.position.x,radar.position.y,radar.position.z);
					radar.position=  new Vector3(radar.position.x,radar.position.y,col.transform.position.z);
					
					selected = true;
					// The pawn's screen depth is kept so the cursor is projected onto the pawn's
					// depth plane on every frame of the drag.
					screenSpace = Camera.main.WorldToScreenPoint(col.transform.position);
	 				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenSpace.z));

	 				startPos =vView;
	 				
	 				enableScale = false;
	 				
	 				// Set only when the press starts within the left or right 15% of the screen
	 				// width.
	 				if(Input.mousePosition.x < maxA || Input.mousePosition.x > maxB){
	 					enableScale = true;
	 				}
	 				
	 				
	 				stopScale =  Input.mousePosition.x;

					pawnObj = GameObject.Find(hit.collider.name);   
				}

	 			if(selected)
	 			{							
	 				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenSpace.z));

	 				// Equals the length of vView minus startPos, which is how far the cursor has
	 				// moved in world units since the press.
	 				distance = Vector3.Distance(radar.position, (radar.position + vView - startPos) );

					// Example: a drag of 1.5 gives 0.75 + 2 = 2.75, and any drag of 2 or more
					// clamps to 3.
					scale  = (distance/2);


					scale += minScale;

					if(scale > maxScale) scale = maxScale;
					if(scale < minScale) scale = minScale;
					
					radar.localScale = new Vector3(scale,radar.localScale.y,radar.localScale.z);

					radar.localScale = new Vector3(radar.localScale.x, radar.localScale.y, scale);

					// Green and blue fall from 1 at scale 2 (white) to 0 at scale 3 (red).
					radar.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, maxScale - scale, maxScale - scale));

					radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
				}			
			} if(selected && Input.GetMouseButtonUp(0)){
				counter = 0;
				
				selected = false;
					GameControllerChallenge.nextTurn = false;
					radar.position = new Vector3(-50,radar.position.y,radar.position.z);
					radar.localScale = Vector3.one;	
					radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
					// scale minus 2 lies between 0 and 1, so the direction has length 0 to 1 and
					// points opposite the radar's facing.
					float x = (scale - 2) * Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
					float y = (scale - 2) * Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);
					Vector3 direction = new Vector3(-x,0, -y);
					
					pawnObj.GetComponent<Rigidbody>().AddForce(direction*130, ForceMode.Impulse);
					
					// Volume is the larger absolute component of direction, so a full-power shot
					// plays at about 1.
					float forceX = (direction.x <= 0 ? -(direction.x) : direction.x);
					float forceZ = (direction.z <= 0 ? -(direction.z) : direction.z);
					float volume = (forceX <= forceZ ? forceZ : forceX);  
					
					pawnObj.GetComponent<AudioSource>().volume = volume;
					radar.GetComponent<AudioSource>().volume = volume;
					
					radar.GetComponent<AudioSource>().Play();
					pawnObj.GetComponent<AudioSource>().Play();

					StartCoroutine(HitTest());
	
			} if(resetCamera){
				// Adds 0.05 each frame, so the field of view reaches 85 after about 20 frames.
				counter+=0.05f;
				
				Camera.main.fieldOfView = Mathf.Lerp(startF, 85, counter);
				
				if(counter > 1){
					resetCamera = false;
				}
			}
			
	}
	
	/// <summary>
	/// Waits 0.2 seconds after the impulse before setting isMove on the pawn's script.
	/// </summary>
	public IEnumerator HitTest(){
		PawnControlPlayerChallenge pawnScript = (PawnControlPlayerChallenge)pawnObj.GetComponent(typeof(PawnControlPlayerChallenge));
		
		yield return new WaitForSeconds(0.2f);
					
		pawnScript.isMove = true;
	}
}
