/*
 * Turns a mouse drag on a Player-tagged object into a slingshot impulse, using the scene's Radar
 * object as the aiming indicator. Pressing on a piece claims the shared
 * GameControllerTA.pawnSelected flag. Dragging scales, tints and turns the radar, and releasing
 * pushes the piece away from the drag point and moves the radar off the board.
 */
using UnityEngine;
using System;

[Serializable]
public class HighlightSelectTA : MonoBehaviour
{
	private Transform radar;
	private GameObject pawnObj;
	private Vector3 vView;
	private Vector3 screenSpace;
	private Vector3 startPos;
	private float distance;
	private bool selected;
	private bool hitTest;
	private bool collideHit;
	private bool startGame;
	private float minScale = 2f;
	private float maxScale = 3f;
	private float scale;


	public virtual void Start()
	{
		radar = transform.Find("/Radar");
	}


	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit = new RaycastHit();

			// A miss leaves hit.collider null, which the check below rejects.
			Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out	hit);

			Collider collider = hit.collider;

			startGame = GameControllerTA.startGame;
			// Because the shared flag is read every frame, no other piece can be grabbed until the
			// release clears it.
			selected = GameControllerTA.pawnSelected;

			if (!selected && startGame && collider != null && collider.tag == "Player")
			{
				radar.position = new Vector3(collider.transform.position.x, radar.position.y, collider.transform.position.z);
				GameControllerTA.pawnSelected = true;
				selected = true;
				screenSpace = Camera.main.WorldToScreenPoint(collider.transform.position);
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				startPos = vView;
				// The piece is looked up by the collider's name, so the object pushed is whichever
				// one GameObject.Find returns for that name.
				pawnObj = GameObject.Find(hit.collider.name);
			}

			if (selected)
			{
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
				// Scale is half the drag distance plus 2, clamped to the range 2 to 3. A drag of 1
				// world unit gives 2.5, and any drag beyond 2 units gives 3.
				scale = distance / 2;
				scale += minScale;

				if (!(scale <= maxScale))
					scale = maxScale;

				if (!(scale >= minScale))
					scale = minScale;

				radar.localScale = new Vector3(scale, radar.localScale.y, scale);
				// Green and blue fall from 1 to 0 as scale rises from 2 to 3, so the radar shifts
				// from white to red.
				radar.GetComponent<Renderer>().material.SetColor("_Color",new Color(1, maxScale - scale, maxScale - scale));
				radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
			}
		}

		if (selected && Input.GetMouseButtonUp(0))
		{
			GameControllerTA.pawnSelected = false;
			int boardMove = -50;

			radar.position = new Vector3(boardMove, radar.position.y, radar.position.z);
			radar.localScale = Vector3.one;
			radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

			// Power is scale minus 2, from 0 to 1, directed against the radar's yaw. At scale 2.5
			// and yaw 0, the force is (0, 0, -0.5) and the impulse is (0, 0, -65).
			float x = (scale - 2) * Mathf.Sin(Mathf.Deg2Rad*radar.eulerAngles.y);
			float y = (scale - 2) * Mathf.Cos(Mathf.Deg2Rad*radar.eulerAngles.y);
			Vector3 force = new Vector3( -x*1, 0, -y*1);

			pawnObj.GetComponent<Rigidbody>().AddForce(force * 130, ForceMode.Impulse);

			float forceX = force.x <= 0 ? -force.x : force.x;
			float forceZ = force.z <= 0 ? -force.z : force.z;

			// Volume is the larger absolute force component, so it stays between 0 and 1.
			float volume = forceX <= forceZ ? forceZ : forceX;

			pawnObj.GetComponent<AudioSource>().volume = volume;
			radar.GetComponent<AudioSource>().volume = volume;
			radar.GetComponent<AudioSource>().Play();
			pawnObj.GetComponent<AudioSource>().Play();
		}
	}
}
