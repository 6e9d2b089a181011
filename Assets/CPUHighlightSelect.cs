/*
 * Lets the player aim and flick a pawn with the mouse, slingshot style. While the button is held
 * over a "Player"-tagged pawn during its turn, a radar marker sits under the pawn. The marker is
 * scaled, tinted and turned toward the drag point, and the camera widens its field of view as the
 * drag nears a screen edge. On release the pawn gets an impulse opposite the drag, sounds play and
 * the shared turn flags in CPUGameController are cleared. The field of view then eases back to 87,
 * and HitTest marks the pawn as moving 0.2 seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class CPUHighlightSelect : MonoBehaviour
{
	private Transform radar;

	private GameObject pawnObj;

	private Vector3 vView;

	private Vector3 screenSpace;

	private Vector3 startPos;

	private float distance;

	private bool selected;

	private bool draged;

	private float minScale;

	private float maxScale;

	private float scale;

	private int storeRound;

	private bool mouseMove;

	private string pawnName;

	private Vector3 oldCoords;

	private float deltaScreenA;

	private float deltaScreenB;

	private float maxA;

	private float maxB;

	private float stopScale;

	private bool enableScale;

	private bool resetCamera;

	private float startF;

	private float counter;

	public CPUHighlightSelect()
	{
		// Radar scale runs from 2 to 3. The part above 2, from 0 to 1, becomes the shot strength
		// on release.
		minScale = 2f;
		maxScale = 3f;
	}

	void Start()
	{
		// The leading slash makes Find search from the scene root, so the radar must be a
		// top-level object named Radar.
		radar = transform.Find("/Radar");
		// Edge thresholds in pixels: at width 1000, zoom starts below x=50 or above x=950, and it
		// is only allowed for presses that start below 150 or above 850.
		deltaScreenA = Screen.width * 0.05f;
		deltaScreenB = Screen.width - Screen.width * 0.05f;
		maxA = Screen.width * 0.15f;
		maxB = Screen.width - Screen.width * 0.15f;
	}

	void  Update()
	{
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit = default(RaycastHit);
			Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit);
			Collider col = hit.collider;
			// Re-read every frame so that a selection already made blocks a new one.
			selected = CPUGameController.pawnSelected;
			if (!selected && CPUGameController.nextTurn && col != null && (col.tag == "Player"))
			{
				radar.position = new Vector3(col.transform.position.x, radar.position.y, col.transform.position.z);
				CPUGameController.pawnSelected = true;
				selected = true;
				screenSpace = Camera.main.WorldToScreenPoint(col.transform.position);
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				startPos = vView;
				enableScale = false;
				if (Input.mousePosition.x < maxA || Input.mousePosition.x > maxB)
				{
					enableScale = true;
				}
				// stopScale holds the furthest outward x reached, so the field of view only grows
				// while the drag moves further out and never shrinks back mid-drag.
				stopScale = Input.mousePosition.x;
				pawnObj = GameObject.Find(hit.collider.name);
			}
			if (selected)
			{
				if (enableScale)
				{
					if (Input.mousePosition.x < deltaScreenA)
					{
						if (Input.mousePosition.x < stopScale)
						{
							stopScale = Input.mousePosition.x;
							// At width 1000 and mouse x=20, fieldOfView = 87 + (50 - 20) / 5 = 93.
							Camera.main.fieldOfView = 87 + (deltaScreenA - Input.mousePosition.x) / 5;
						}
					}
				}
				if (enableScale)
				{
					if (Input.mousePosition.x > deltaScreenB)
					{
						if (Input.mousePosition.x > stopScale)
						{
							stopScale = Input.mousePosition.x;
							Camera.main.fieldOfView = 87 + (Input.mousePosition.x - deltaScreenB) / 5;
						}
					}
				}
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				// This equals the length of vView - startPos, the drag in world space. A 1-unit
				// drag gives scale 0.5 + 2 = 2.5 and colour (1, 0.5, 0.5), turning redder as scale
				// nears 3.
				distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
				scale = distance / 2;
				scale += minScale;
				if (scale > maxScale)
				{
					scale = maxScale;
				}
				if (scale < minScale)
				{
					scale = minScale;
				}
				radar.localScale = new Vector3(scale, radar.localScale.y, scale);
				radar.GetComponent<Renderer>().material.SetColor("_Color", new Color(1.0f, maxScale - scale, maxScale - scale));
				radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
			}
		}
		if (selected)
		{
			if (Input.GetMouseButtonUp(0))
			{
				CPUGameController.startCalc = false;
				startF = Camera.main.fieldOfView;
				resetCamera = true;
				counter = 0;
				CPUGameController.nextTurn = false;
				CPUGameController.pawnSelected = false;
				radar.position = new Vector3(-50, radar.position.y, radar.position.z);
				radar.localScale = Vector3.one;
				radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
				// The sine and cosine of the radar's yaw give its forward direction on the ground,
				// scaled by a strength from 0 to 1. Negating it shoots away from the drag point,
				// so strength 0.5 gives an impulse of 65.
				float x = (scale - 2) * Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
				float y = (scale - 2) * Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);
				Vector3 direction = new Vector3(-x, 0.0f, -y);
				CPUGameController.moveCount = 0;
				pawnObj.GetComponent<Rigidbody>().AddForce(direction * 130.0f, ForceMode.Impulse);
				// Volume is the larger absolute horizontal component of the direction, so it lies
				// between 0 and 1.
				float forceX = direction.x <= 0 ? -direction.x : direction.x;
				float forceZ = direction.z <= 0 ? -direction.z : direction.z;
				float volume = forceX <= forceZ ? forceZ : forceX;
				pawnObj.GetComponent<AudioSource>().volume = volume;
				radar.GetComponent<AudioSource>().volume = volume;
				radar.GetComponent<AudioSource>().Play();
				pawnObj.GetComponent<AudioSource>().Play();
				StartCoroutine(HitTest());
			}
		}
		if (resetCamera)
		{
			// The counter steps 0.05 per frame, so the lerp reaches 87 after 20 frames and the
			// flag clears on the 21st.
			counter += 0.05f;
			Camera.main.fieldOfView = Mathf.Lerp(startF, 87, counter);
			if (counter > 1)
			{
				resetCamera = false;
			}
		}
	}

	public virtual System.Collections.IEnumerator HitTest()
	{
		// If isMove were set at once, PlayerController.Update could still see zero velocity before
		// the next physics step and end the move immediately. The 0.2-second wait avoids that.
		PlayerController pawnScript = (PlayerController)pawnObj.GetComponent(typeof(PlayerController));
		yield return new WaitForSeconds(0.2f);
		pawnScript.isMove = true;
	}
}
