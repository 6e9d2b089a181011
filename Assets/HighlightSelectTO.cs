/*
 * Lets the player drag from a "Player"-tagged object to aim and launch it like a slingshot. On
 * press the Radar object moves under the hit object; while held, the radar grows from minScale to
 * maxScale with drag distance, turns redder and faces the drag point, and the camera field of view
 * widens if the press began near a screen edge. On release the radar is hidden, an impulse is
 * applied opposite to the radar's facing with strength scale - 2, sounds play, the field of view
 * eases back to 87 and HitTest flags the pawn as moving. Input is gated by
 * GameControllerTO.nextTurn, which release clears.
 */
using System;
using UnityEngine;

[Serializable]
public class HighlightSelectTO : MonoBehaviour
{
    public virtual void Start()
    {
        radar = transform.Find("/Radar");
        // For a 1000-pixel-wide screen: deltaScreenA 50, deltaScreenB 950, maxA 150, maxB 850.
        deltaScreenA = Screen.width * 0.05f;
        deltaScreenB = Screen.width - Screen.width * 0.05f;
        maxA = Screen.width * 0.15f;
        maxB = Screen.width - Screen.width * 0.15f;
    }
    public virtual void Update()
    {
        if (Input.GetMouseButton(0))
        {
            var r = new RaycastHit();
            // The hit result is not checked; a miss leaves r.collider null, which the t != null
            // test below rejects.
            Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out r);
            Collider t = r.collider;
            if (!selected && GameControllerTO.nextTurn && t != null && t.tag == "Player")
            {
                Vector3 radarPos = radar.position;
                radarPos.x = t.transform.position.x;
                radarPos.z = t.transform.position.z;
                radar.position = radarPos;
                GameController.pawnSelected = true;
                selected = true;
                screenSpace = Camera.main.WorldToScreenPoint(t.transform.position);
                // Converts the pointer at the pawn's screen depth, so drag positions lie in the
                // pawn's depth plane.
                vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                startPos = vView;
                enableScale = false;
                // Edge zooming is enabled only when the press starts in the outer 15% of the
                // screen on either side.
                if (Input.mousePosition.x < maxA || Input.mousePosition.x > maxB)
                {
                    enableScale = true;
                }
                stopScale = Input.mousePosition.x;
                pawnObj = GameObject.Find(r.collider.name);
            }
            if (selected)
            {
                if (enableScale)
                {
                    if (Input.mousePosition.x < deltaScreenA)
                    {
                        // The view widens only as the pointer moves further out than before; with
                        // width 1000, x = 30 gives 87 + (50 - 30) / 5 = 91.
                        if (Input.mousePosition.x < stopScale)
                        {
                            stopScale = Input.mousePosition.x;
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
                // Equals the length of vView - startPos, the drag length in world units.
                distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
                scale = distance / 2;
                // Example: a drag of 1 unit gives 0.5 + 2 = 2.5, and the clamp keeps the scale
                // between 2 and 3.
                scale = scale + minScale;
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
                // Scale 2 gives white (1, 1, 1); scale 3 gives pure red (1, 0, 0).
                radar.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, maxScale - scale, maxScale - scale));
                radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
            }
        }
        if (selected)
        {
            if (Input.GetMouseButtonUp(0))
            {
                startF = Camera.main.fieldOfView;
                resetCamera = true;
                counter = 0;
                selected = false;
                GameControllerTO.nextTurn = false;
                Vector3 hiddenPos = radar.position;
                hiddenPos.x = -50;
                radar.position = hiddenPos;
                radar.localScale = Vector3.one;
                radar.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
                // Scale - 2 runs from 0 to 1, so the launch vector has that length along the
                // radar's yaw; it is negated so the pawn moves away from the drag point.
                float x = (scale - 2) * Mathf.Sin((Mathf.Deg2Rad * radar.eulerAngles.y));
                float y = (scale - 2) * Mathf.Cos((Mathf.Deg2Rad * radar.eulerAngles.y));
                Vector3 direction = new Vector3(-x, 0, -y);
                pawnObj.GetComponent<Rigidbody>().AddForce(direction * 130, ForceMode.Impulse);
                float absX = direction.x <= 0 ? -direction.x : direction.x;
                float absZ = direction.z <= 0 ? -direction.z : direction.z;
                // The volume is the larger absolute component, so it stays between 0 and 1 with
                // launch strength.
                float hitVolume = absX <= absZ ? absZ : absX;
                pawnObj.GetComponent<AudioSource>().volume = hitVolume;
                radar.GetComponent<AudioSource>().volume = hitVolume;
                radar.GetComponent<AudioSource>().Play();
                pawnObj.GetComponent<AudioSource>().Play();
                StartCoroutine_Auto(HitTest());
            }
        }
        if (resetCamera)
        {
            counter += 0.05f;
            // Counter rises 0.05 per frame, so the field of view reaches 87 after 20 frames and
            // resetting stops on the 21st.
            Camera.main.fieldOfView = Mathf.Lerp(startF, 87, counter);
            if (counter > 1)
            {
                resetCamera = false;
            }
        }
    }
    public virtual System.Collections.IEnumerator HitTest()
    {
        // The turn is counted at once, while the pawn is flagged as moving only 0.2 seconds after
        // the impulse.
        GameControllerTO.turnCount++;
        yield return new WaitForSeconds(0.2f);
        PawnControlPlayerTO pawn = (PawnControlPlayerTO)pawnObj.GetComponent(typeof(PawnControlPlayerTO));
        pawn.isMove = true;
    }
    Transform radar;
    float minScale;
	float maxScale;
	GameObject pawnObj;
	Vector3 vView;
	Vector3 screenSpace;
	Vector3 startPos;
	float distance;
	bool selected;
	float scale;
    /// <summary>
    /// Sets the range Update clamps the radar scale to; scale 2 means zero launch force.
    /// </summary>
    public HighlightSelectTO() : base()
    {
        minScale = 2;
        maxScale = 3;
    }
    float deltaScreenA;
	float deltaScreenB;
	float maxA;
	float maxB;
	bool enableScale;
	bool resetCamera;
	float startF;
	float counter;
	float stopScale;
}
