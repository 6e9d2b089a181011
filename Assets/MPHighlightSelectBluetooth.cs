/*
 * Lets the side whose turn it is drag from one of its own pawns to aim and charge a shot, then
 * pushes it over the network on release, using the static selection and turn flags of
 * MPControllerBluetooth. While the left button is held, a raycast picks the pawn, and the shared
 * Radar transform is placed on it, stretched by drag length and turned toward the pointer. A drag
 * begun near a screen edge widens the camera. On release the radar is reset, a Push RPC is sent,
 * sounds play and the field of view eases back to 87.
 */
using UnityEngine;

public class MPHighlightSelectBluetooth : MonoBehaviour {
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
	
	// Camera
	private float deltaScreenA;
	/// <summary>
	/// Edge thresholds in pixels at 5% from each side, e.g. 50 and 950 on a 1000 px screen.
	/// </summary>
	private float deltaScreenB;
	/// <summary>
	/// Outer 15% bands; a selecting press inside one arms field-of-view widening.
	/// </summary>
	private float maxA;
	private float maxB;
	
	private bool resetCamera = false;
	
	/// <summary>
	/// Furthest pointer x toward the edge so far, so widening never reverses while the pointer
	/// moves back.
	/// </summary>
	private float stopScale;
	private bool enableScale;
	
	 /// <summary>
	 /// 1 on the server, 2 on a client, else 0, which lets no pawn be picked.
	 /// </summary>
	 private int role;
	 
	 private float startF;
	 private float counter;

	// Use this for initialization
	public void  Start() {
		radar = transform.Find("/Radar");
		
		deltaScreenA = Screen.width * 0.05f;
		deltaScreenB = Screen.width - Screen.width * 0.05f;
		
		maxA = Screen.width * 0.15f;
		maxB = Screen.width - Screen.width * 0.15f;
		
        if (Network.isServer)
            role = 1;
        else if (Network.isClient)
            role = 2;
    }

    // Update is called once per frame
    public void  Update() {
        if (Input.GetMouseButton(0)) {
            RaycastHit hit = new RaycastHit();
            Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit);

            Collider objHit = hit.collider;

            // Read before the selection below, so dragging begins on the frame after a pawn is
            // picked.
            selected = MPControllerBluetooth.pawnSelected;
            if (!selected && MPControllerBluetooth.nextTurn && objHit != null)
                if ((objHit.tag == "Player" && role == 1 && MPControllerBluetooth.p1Turn) || (objHit.tag == "Enemy" && role == 2 && MPControllerBluetooth.p2Turn)) {
                    pawnName = objHit.tag;
                    radar.position = new Vector3(objHit.transform.position.x, radar.position.y, radar.position.z);
                    radar.position = new Vector3(radar.position.x, radar.position.y, objHit.transform.position.z);

                    MPControllerBluetooth.pawnSelected = true;

                    // Later pointer positions are projected at the pawn's screen depth, so drag
                    // distance is measured in world units at the pawn.
                    screenSpace = Camera.main.WorldToScreenPoint(objHit.transform.position);
                    vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));

                    stopScale = Input.mousePosition.x;

                    startPos = vView;

                    // Camera Scaling
                    enableScale = false;
                    if (Input.mousePosition.x < maxA || Input.mousePosition.x > maxB)
                        enableScale = true;

                    pawnObj = hit.collider.gameObject;
                }

            if (selected) {
                // Camera Scaling
                if (enableScale) {
                    if (Input.mousePosition.x < deltaScreenA)
                        if (Input.mousePosition.x < stopScale) {
                            stopScale = Input.mousePosition.x;
                            Camera.main.fieldOfView = 87 + (deltaScreenA - Input.mousePosition.x) / 5;
                        }
                }
                if (enableScale)
                    if (Input.mousePosition.x > deltaScreenB)
                        if (Input.mousePosition.x > stopScale) {
                            stopScale = Input.mousePosition.x;
                            // With deltaScreenB 950 and pointer x 990: 87 + 40 / 5 = 95 degrees.
                            Camera.main.fieldOfView = 87 + (Input.mousePosition.x - deltaScreenB) / 5;
                        }

                vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                distance = Vector3.Distance(radar.position, radar.position + vView - startPos);

                // Half the drag plus 2, clamped to 2..3; a drag of 0.6 gives 2.3.
                scale = distance / 2;
                scale += minScale;
                if (scale > maxScale)
                    scale = maxScale;
                if (scale < minScale)
                    scale = minScale;

                radar.localScale = new Vector3(scale, radar.localScale.y, radar.localScale.z);
                radar.localScale = new Vector3(radar.localScale.x, radar.localScale.y, scale);

                radar.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, maxScale - scale, maxScale - scale));

                // Aiming at a point at the radar's own height keeps the rotation to yaw only.
                radar.LookAt(new Vector3(vView.x, radar.position.y, vView.z));
            }
        }

        if (selected && Input.GetMouseButtonUp(0)) { // THROW
            startF = Camera.main.fieldOfView;
            resetCamera = true;
            counter = 0;

            MPControllerBluetooth.pawnSelected = false;
            // Clearing nextTurn blocks further picks while it stays false.
            MPControllerBluetooth.nextTurn = false;

            // Restore Radar
            int storeRadarZ = -50;
            radar.position = new Vector3(storeRadarZ, radar.position.y, radar.position.z);
            radar.localScale = Vector3.one;
            radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

            // Push Pawn
            float x = (scale - 2) * Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
            float y = (scale - 2) * Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);
            // Strength scale - 2 lies in 0..1, aimed opposite the radar's facing; at yaw 90 and
            // scale 3 the direction is (-1, 0, 0) and the force (-130, 0, 0).
            Vector3 direction = new Vector3(-x, 0, -y);
			
			// Sent to All from either side, so the push also runs on the sender.
			pawnObj.GetComponent<NetworkView>().RPC ("Push", RPCMode.All, direction * 130);
			
            float forceX = direction.x <= 0 ? -direction.x : direction.x;
            float forceZ = direction.z <= 0 ? -direction.z : direction.z;
            float volume = forceX <= forceZ ? forceZ : forceX;

            pawnObj.GetComponent<AudioSource>().volume = volume;
            radar.GetComponent<AudioSource>().volume = volume;

            radar.GetComponent<AudioSource>().Play();
            pawnObj.GetComponent<AudioSource>().Play();
        }

        if (resetCamera) {
            // At 0.05 per frame the view reaches 87 in about 20 frames.
            counter += 0.05f;
            Camera.main.fieldOfView = Mathf.Lerp(startF, 87, counter);
            if (counter > 1)
                resetCamera = false;
        }
    }

}
