/*
 * Turns a mouse drag on a "Player" object into a shot. Pressing on it while
 * GameControllerAdv.nextTurn is set moves the radar object under it and stores the world point
 * under the cursor. While dragging, the radar's size, colour and facing follow the drag distance.
 * Releasing hides the radar, blocks further turns and pushes the selected pawn away from the drag
 * direction, with a strength set by the radar scale. After 0.2 seconds it marks the pawn as
 * moving, so the pawn's own script starts tracking it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HighlightSelectAdv : MonoBehaviour {
	private Transform radar;
	private GameObject pawnObj;
	private Vector3 vView;
	private Vector3 screenSpace;
	private Vector3 startPos;
	private float distance;
	private bool selected;
	private float minScale = 1.5f;
    private float maxScale = 2.5f;
    private float scale;
	private float counter;
	private int storeRound;
	private string pawnName;
	private float deltaScreenA;
	private float deltaScreenB;
	private float maxA;
	private float maxB;
	private bool enableScale;
	private bool resetCamera;
	private float startF;
	private float stopScale;
	
	void Start() {
		radar = transform.Find("/Radar");
		deltaScreenA = Screen.width*0.05f;
		deltaScreenB = Screen.width - Screen.width*0.05f;
		maxA = Screen.width*0.15f;
		maxB = Screen.width - Screen.width*0.15f;
	}
	void Update() {
		if (Input.GetMouseButton(0)) {
			RaycastHit hit = new RaycastHit();
			Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),out hit);	
			Collider col = hit.collider;
			if (GameControllerAdv.nextTurn && !selected && col != null && col.tag=="Player") {			
					Vector3 radarPos = radar.position;
					radarPos.x = col.transform.position.x;
					radarPos.z = col.transform.position.z;
					radar.position = radarPos;
					selected = true;
					screenSpace = Camera.main.WorldToScreenPoint(col.transform.position);
					// The cursor is projected at the pawn's screen depth, so the drag point moves
					// in the same plane as the pawn.
					vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y , screenSpace.z));
					startPos = vView;	
					enableScale = false;
					if (Input.mousePosition.x<maxA || Input.mousePosition.x>maxB) 
					enableScale = true;
					stopScale = Input.mousePosition.x;		
					pawnObj = GameObject.Find(hit.collider.name);
					}			
			if (selected) {				
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));					
				distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
				// Scale is half the drag distance plus minScale, clamped to 1.5..2.5; a 2-unit
				// drag gives 1 + 1.5 = 2.5.
				scale = distance/2;
				scale = scale + minScale;			
				if (scale>maxScale) scale = maxScale;
				if (scale<minScale) scale = minScale;
				Vector3 radarScale = radar.localScale;
				radarScale.x = scale;
				radarScale.z = scale;
				radar.localScale = radarScale;
				// The lerp factor maxScale - scale is 1 at the smallest scale (green) and 0 at the
				// largest (red).
				Color newColor = Color.Lerp(Color.red, Color.green, maxScale - scale);
				radar.GetComponent<Renderer>().material.SetColor("_Color", newColor);
				radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
			}
		}		 
		if (selected && Input.GetMouseButtonUp(0)) {
			counter = 0;
			selected = false;
			GameControllerAdv.nextTurn = false;
			// Parking the radar at x = -50 keeps it out of the play area until the next selection.
			int storeX = -50;
			Vector3 storePos = radar.position;
			storePos.x = storeX;
			radar.position = storePos;
			radar.localScale = Vector3.one;
			radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);				
			// The force size is scale - 1.4, so the weakest shot (scale 1.5) still gives 0.1. The
			// minus signs send the pawn opposite the radar's facing, away from the drag point,
			// like a slingshot.
			float yAds = (scale-1.4f)*Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
			float zAds = (scale-1.4f)*Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);					
			Vector3 forwardAds = new Vector3(-yAds,0,-zAds);
			pawnObj.GetComponent<Rigidbody>().AddForce(forwardAds*130, ForceMode.Impulse);
			
			float AbsX = forwardAds.x <= 0 ? -forwardAds.x : forwardAds.x;
			float AbsZ = forwardAds.z <= 0 ? -forwardAds.z : forwardAds.z;
			// Volume is the larger of |x| and |z| of the force vector; scale 2.5 facing straight
			// along z gives 1.1.
			float volume = AbsX <= AbsZ ? AbsZ : AbsX;
						
			pawnObj.GetComponent<AudioSource>().volume = volume;
			radar.GetComponent<AudioSource>().volume = volume;
			
			radar.GetComponent<AudioSource>().Play();
			pawnObj.GetComponent<AudioSource>().Play();	
			StartCoroutine(HitTest());
		}	
		
		if (resetCamera) {
			counter = counter + .05f;
			Camera.main.fieldOfView = Mathf.Lerp(startF, 85, counter);
		if (counter>1)
			resetCamera = false;			
		}
	}	
	
	public IEnumerator HitTest () {
		PawnControlPlayerAdv pawnScript = (PawnControlPlayerAdv)pawnObj.GetComponent(typeof(PawnControlPlayerAdv));
		// The 0.2 s wait gives the impulse time to move the pawn; the pawn's Update treats zero
		// horizontal velocity as settled and would otherwise report the shot finished at once.
		yield return new WaitForSeconds(0.2f);
		pawnScript.isMove = true;		
	}

}
