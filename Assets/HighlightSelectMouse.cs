/*
 * Lets the player flick a pawn with the mouse. Pressing on a "Player"-tagged collider moves the
 * radar marker under it, dragging scales the marker and turns it toward the cursor, and releasing
 * applies an impulse against the drag and plays sounds scaled to its strength. Drag points are
 * taken in world space at the pawn's screen depth, so the pull length is measured in world units.
 */
using UnityEngine;

[System.Serializable]
public class HighlightSelectMouse : MonoBehaviour
{
	Transform radar;
	GameObject pawnObj;
	Vector3 vView;
	Vector3 screenSpace;
	Vector3 startPos;
	float distance;
	bool selected;
	bool draged;
	float minScale;
	float maxScale;
	float scale;
	int storeRound;
	bool mouseMove;
	string pawnName;
	Vector3 oldCoords;
	bool resetCamera;
	int role;
	float startF;
	float counter;
	
	public HighlightSelectMouse()
	{
		minScale = 2.0f;
		maxScale = 3.0f;
	}
	
	public virtual void Awake()
	{
		// Enables network message processing, and sending for group 0, as soon as this object
		// wakes.
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}
	
	public virtual void Start()
	{
		radar = transform.Find("/Radar");
		if (Network.isServer)
		{
			role = 1;
		}
		else
		{
			// role stays 0 when this peer is neither server nor client.
			if (Network.isClient)
			{
				role = 2;
			}
		}
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit = new RaycastHit();
			Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit);
			Collider col = hit.collider;
			if (selected == false)
			{
				// A click that hits nothing leaves collider null, and that case is skipped here.
				if (col != null && col.tag == "Player")
				{
					pawnName = col.tag;
					Vector3 radarPos = radar.position;
					radarPos.x = col.transform.position.x;
					radarPos.z = col.transform.position.z;
					radar.position = radarPos;
					selected = true;
					screenSpace = Camera.main.WorldToScreenPoint(col.transform.position);
					vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
					startPos = vView;
					pawnObj = hit.collider.gameObject;
				}
			}
		}
		if (selected)
		{
			if (Input.GetMouseButton(0))
			{
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
				// The radar position cancels out, so distance is just the drag length; scale =
				// length / 2 + 2, clamped to 2..3, so a drag of 1 gives 2.5.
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
				Vector3 radarScale = radar.localScale;
				radarScale.x = scale;
				radarScale.z = scale;
				radar.localScale = radarScale;
				// Green and blue fall from 1 to 0 as scale grows, tinting the marker from white at
				// scale 2 to red at 3.
				radar.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, maxScale - scale, maxScale - scale));
				radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
			}
		}
		if (selected)
		{
			if (Input.GetMouseButtonUp(0))
			{
				selected = false;
				Vector3 radarPos = radar.position;
				// Parks the marker at x = -50, away from the board, until the next press.
				radarPos.x = -50;
				radar.position = radarPos;
				radar.localScale = Vector3.one;
				radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
				float _x;
				float _y;
				// Impulse strength is scale - 2 (0 to 1), pointed against the marker's facing, so
				// the pawn moves away from the drag; scale 2.5 gives magnitude 0.5 and an impulse
				// of 65.
				_x = (scale - 2) * Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
				_y = (scale - 2) * Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);
				Vector3 direction = new Vector3(-_x, 0, -_y);
				pawnObj.GetComponent<Rigidbody>().AddForce(direction * 130, ForceMode.Impulse);
				float forceX = direction.x <= 0 ? -direction.x : direction.x;
				float forceZ = direction.z <= 0 ? -direction.z : direction.z;
				// Volume is the larger absolute axis component of the direction, so it stays
				// within 0..1.
				float volume = forceX <= forceZ ? forceZ : forceX;
				pawnObj.GetComponent<AudioSource>().volume = volume;
				radar.GetComponent<AudioSource>().volume = volume;
				radar.GetComponent<AudioSource>().Play();
				pawnObj.GetComponent<AudioSource>().Play();
			}
		}
		if (resetCamera)
		{
			// Steps 0.05 per frame, so the field of view reaches 87 after about 20 frames, and the
			// flag clears once counter passes 1.
			counter += 0.05f;
			Camera.main.fieldOfView = Mathf.Lerp(startF, 87, counter);
			if (counter > 1)
			{
				resetCamera = false;
			}
		}
	}
}
