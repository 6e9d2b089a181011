/*
 * Lets the side whose turn it is click one of its own pawns, drag to aim and charge, and release
 * to push it. The press frame picks the pawn and places the shared Radar on it. While the button
 * is held, the radar is stretched by drag length and turned toward the pointer. Release resets the
 * radar, sends Push, plays sounds and, 0.1 s later, sets the pawn's isMove flag. The selection
 * flag is a static on MPController.
 */
using UnityEngine;
using System.Collections;

public class MPHighlightSelectMouse : MonoBehaviour {
	private Transform radar;
	private GameObject pawnObj;
	private Vector3 vView;
	private Vector3 screenSpace;
	private Vector3 startPos;
	private float distance;
	private bool selected;
	private bool draged;
	
	private float minScale = 2.0f;
	private float maxScale = 3.0f;
	private float scale;
	
	private int storeRound;
	
	private bool mouseMove;
	
	private string pawnName;
	private Vector3 oldCoords;
	
	private bool resetCamera = false;
	
    private int role;
	 
	private float startF;
	private float counter;

	/// <summary>
	/// Turns message processing on and enables sending for group 0 once the component wakes.
	/// </summary>
	public void Awake() {
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}

	// Use this for initialization
	public void Start () {
		radar = transform.Find("/Radar");
		
        if (Network.isServer)
            role = 1;
        else if (Network.isClient)
            role = 2;
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.GetMouseButtonDown (0)) { // CLICK
			RaycastHit hit = new RaycastHit ();
			Physics.Raycast (GetComponent<Camera>().ScreenPointToRay (Input.mousePosition), out hit);
			
			Collider objHit = hit.collider;
			
			selected = MPController.pawnSelected;
			// Selection happens only on the frame the button goes down, with p1Turn or p2Turn
			// deciding which side may pick.
			if (!selected && objHit != null)
                if ((objHit.tag == "Player" && role == 1 && MPController.p1Turn) || (objHit.tag == "Enemy" && role == 2 && MPController.p2Turn)) {
					pawnName = objHit.tag;
					radar.position = new Vector3(objHit.transform.position.x, radar.position.y, radar.position.z);
					radar.position = new Vector3(radar.position.x, radar.position.y, objHit.transform.position.z);
					
					MPController.pawnSelected = true;
					// Set locally too, so the scaling block below runs in this same frame.
					selected = true;
					
					screenSpace = Camera.main.WorldToScreenPoint(objHit.transform.position);
					vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
					startPos = vView;
					
					pawnObj = hit.collider.gameObject;
				}
		}
		if (selected && Input.GetMouseButton(0)) { // SCALE
			vView = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
			distance = Vector3.Distance (radar.position, radar.position + vView - startPos );
			
			// Scale is half the world drag distance plus 2, clamped to 2..3; a 1 unit drag gives
			// 2.5.
			scale = distance / 2;
			scale += minScale;
			
			if (scale > maxScale)
				scale = maxScale;
			
			if (scale < minScale)
				scale = minScale;
			
			radar.localScale = new Vector3(scale, radar.localScale.y, radar.localScale.z);
			radar.localScale = new Vector3(radar.localScale.x, radar.localScale.y, scale);
			
			// Green and blue drop from 1 to 0 as the charge rises, shading the radar from white to
			// red.
			radar.GetComponent<Renderer>().material.SetColor ("_Color", new Color(1, maxScale-scale, maxScale-scale));
			
			radar.LookAt(new Vector3(vView.x, radar.position.y, vView.z));		
		}
		if (selected && Input.GetMouseButtonUp (0)) { // THROW
			MPController.pawnSelected = false;

			// Restore Radar
			int storeRadarZ = -50;
			radar.position = new Vector3(storeRadarZ, radar.position.y, radar.position.z);
			radar.localScale = Vector3.one;
			radar.GetComponent<Renderer>().material.SetColor ("_Color", Color.white);
				
			// Push Pawn
			float x = (scale-2) * Mathf.Sin (Mathf.Deg2Rad * radar.eulerAngles.y);
			float y = (scale-2) * Mathf.Cos (Mathf.Deg2Rad * radar.eulerAngles.y);
			// Strength scale - 2 lies in 0..1, pointing against the radar's facing; yaw 0 at full
			// charge gives force (0, 0, -130).
			Vector3 direction = new Vector3 (-x, 0, -y);
			
			// A server sends to All, including itself; a client sends to Others.
			if (Network.isServer)
				pawnObj.GetComponent<NetworkView>().RPC ("Push", RPCMode.All, direction*130);
			if (Network.isClient)
				pawnObj.GetComponent<NetworkView>().RPC ("Push", RPCMode.Others, direction*130);
			
			
			float forceX = direction.x <= 0 ? -direction.x : direction.x;
			float forceZ = direction.z <= 0 ? -direction.z : direction.z;
			// The larger absolute component, within 0..1, sets both volumes.
			float volume = forceX <= forceZ ? forceZ : forceX;
			
			pawnObj.GetComponent<AudioSource>().volume = volume;
			radar.GetComponent<AudioSource>().volume = volume;
			
			radar.GetComponent<AudioSource>().Play();
			pawnObj.GetComponent<AudioSource>().Play();

			StartCoroutine(HitTest());
		}
		
		if (resetCamera) {
			counter += 0.05f;
			Camera.main.fieldOfView = Mathf.Lerp(startF,87,counter);
			if (counter > 1)
				resetCamera = false;	
		}
		
	}
	
	/// <summary>
	/// Picks the controller by the saved tag before waiting 0.1 s, then sets its isMove.
	/// </summary>
	public IEnumerator HitTest() {
		if (pawnName == "Player") {
			P1Controller pawnScript1 = (P1Controller)pawnObj.GetComponent(typeof(P1Controller));
			yield return new WaitForSeconds(0.1f);
			pawnScript1.isMove = true;
		} else {
			P2Controller pawnScript2 = (P2Controller)pawnObj.GetComponent(typeof(P2Controller));
			yield return new WaitForSeconds(0.1f);
			pawnScript2.isMove = true;
		}
	}
	
}
