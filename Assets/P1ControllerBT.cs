/*
 * Networked form of the same piece logic, reporting into MPControllerBluetooth. Only the copy
 * running on the server (mainServer) counts moves, retags a fallen piece and runs StartCalc. The
 * server pushes its position and rotation to the other peers through the Sync RPC: at start, when
 * the Menu key is pressed, and when StartSync is called. On table contact a piece is not
 * destroyed. Instead it lowers p1Count and, after half a second, is moved to x = 30. Push is a
 * coroutine that marks the piece as moving 0.1 s after the impulse.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class P1ControllerBT : MonoBehaviour
{
	public GameObject FX;
	public AudioClip fxSlide;
	public AudioClip fxHitted;
	public AudioClip fxDropped;
	public bool isMove;
	public bool wasCounted = false;
	Transform radar;
	bool playerCounted = false;
	bool wasFault = false;
	bool destroy = false;
	bool dumbCounted = false;
	bool enemyCalc = false;
	float forceX;
	float forceY;
	float forceZ;
	float volume;
	Quaternion startRotation;
	/// <summary>
	/// Set only in Start when running as server. It gates move counting, retagging and StartCalc so
	/// they happen on one peer.
	/// </summary>
	bool mainServer;
	MPControllerBluetooth gController;

	void Start ()
	{
		radar = transform.Find ("/Radar");
		gController = (MPControllerBluetooth)Camera.main.GetComponent (typeof(MPControllerBluetooth));
		if (PlayerPrefs.GetInt ("FX_OFF") == 1)
			GetComponent<AudioSource> ().mute = true;
		if (Network.isServer) {
			Vector3 newPos = transform.position;
			Quaternion newRot = transform.rotation;
			// The first Sync aligns the other peers with the server's starting transform.
			GetComponent<NetworkView> ().RPC ("Sync", RPCMode.Others, newPos, newRot);
			mainServer = true;
		}
	}

	IEnumerator OnCollisionEnter (Collision collision)
	{
		// Once the server retags the piece "Droped", later collisions skip this whole block there.
		if (MPControllerBluetooth.startGame && tag == "Player") {
			if (mainServer && !wasCounted) {
				MPControllerBluetooth.p1MoveCount++;
				wasCounted = true;
			}
			isMove = true;
			if (collision.gameObject.tag == "Player") {
				PlayAudio (fxHitted, 15);
			}
			if (collision.gameObject.name == "Board")
				PlayAudioV (fxDropped, 10);
			if (collision.gameObject.tag == "Table") {
				if (Network.isServer && MPControllerBluetooth.p2Turn)
					Camera.main.GetComponent<NetworkView> ().RPC ("SetScore2P", RPCMode.All, 100);
				PlayAudioV (fxDropped, 15);
				if (!wasFault) {
					if (MPControllerBluetooth.p2Turn)
						MPControllerBluetooth.maxCombo++;
					
					if (MPControllerBluetooth.p1Turn)
						MPControllerBluetooth.p1Fault = true;
					if (mainServer)
						tag = "Droped";
					wasFault = true;
					MPControllerBluetooth.p1Collide = true;
					if (mainServer && wasCounted) {
						MPControllerBluetooth.p1MoveCount--;
						MPControllerBluetooth.startCalc = true;
					}
					// Runs once per fallen piece, since wasFault guards it.
					MPControllerBluetooth.p1Count--;
					// Clearing isMove keeps Update from running StartCalc for a piece that has
					// already fallen.
					isMove = false;
				}
				yield return new WaitForSeconds (0.5f);
				Instantiate (FX, transform.position + new Vector3 (0, 0.5f, 0), Quaternion.identity);
				// The piece is moved to x = 30 instead of being destroyed; y and z are kept.
				var newX = 30;
				var newPos = gameObject.transform.position;
				newPos.x = newX;
				gameObject.transform.position = newPos;
			}
		}
		if (collision.gameObject.name == "Player1(Clone)") {
			Destroy (gameObject);
		}
	}

	void Update ()
	{
		if (isMove) {
			if (GetComponent<Rigidbody> ().velocity != Vector3.zero && mainServer && !wasCounted) {
				MPControllerBluetooth.p1MoveCount++;
				wasCounted = true;
			}
			if (GetComponent<Rigidbody> ().velocity == Vector3.zero) {
				isMove = false;
				GetComponent<AudioSource> ().clip = fxSlide;
				if (mainServer)
					StartCoroutine (StartCalc ());
			}
		}
		// The Menu key lets the server resend its transform by hand to realign the other peers.
		if (Input.GetKeyDown (KeyCode.Menu) && Network.isServer) {
			Vector3 newPos = transform.position;
			Quaternion newRot = transform.rotation;
			GetComponent<NetworkView> ().RPC ("Sync", RPCMode.Others, newPos, newRot);
		}
	}

	IEnumerator StartCalc ()
	{
		yield return new WaitForSeconds (0.6f);
		if (wasCounted)
			MPControllerBluetooth.p1MoveCount--;
		MPControllerBluetooth.startCalc = true;
		wasCounted = false;
	}

	/// <summary>
	/// Lets other code trigger a resync; it does nothing on clients.
	/// </summary>
	public void StartSync ()
	{
		if (Network.isServer) {
			Vector3 newPos = transform.position;
			Quaternion newRot = transform.rotation;
			GetComponent<NetworkView> ().RPC ("Sync", RPCMode.Others, newPos, newRot);
		}
	}

	[RPC]
	public IEnumerator Push (Vector3 force)
	{
		radar.GetComponent<AudioSource> ().Play ();
		GetComponent<AudioSource> ().Play ();
		GetComponent<Rigidbody> ().AddForce (force, ForceMode.Impulse);
		// The delay gives the impulse time to produce velocity. Set at once, Update could still
		// read zero velocity and treat the piece as already stopped.
		yield return new WaitForSeconds (0.1f);
		isMove = true;
	}

	[RPC]
	public void Sync (Vector3 t, Quaternion r)
	{
		// Position and rotation are overwritten directly, with no smoothing.
		transform.position = t;
		transform.rotation = r;
	}

	public void PlayAudio (AudioClip aClip, int divider)
	{
		forceX = (GetComponent<Rigidbody> ().velocity.x <= 0) ? -GetComponent<Rigidbody> ().velocity.x : GetComponent<Rigidbody> ().velocity.x;
		forceZ = (GetComponent<Rigidbody> ().velocity.z <= 0) ? -GetComponent<Rigidbody> ().velocity.z : GetComponent<Rigidbody> ().velocity.z;
		// E.g. velocity (-2, 0, 1) with divider 15 gives 2 / 15 ≈ 0.13.
		volume = (forceX <= forceZ) ? forceZ : forceX;
		GetComponent<AudioSource> ().Stop ();
		GetComponent<AudioSource> ().volume = volume / divider;
		GetComponent<AudioSource> ().clip = aClip;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayAudioV (AudioClip aClip, int divider)
	{
		forceY = (GetComponent<Rigidbody> ().velocity.y <= 0) ? -GetComponent<Rigidbody> ().velocity.y : GetComponent<Rigidbody> ().velocity.y;
		volume = forceY;
		GetComponent<AudioSource> ().Stop ();
		GetComponent<AudioSource> ().volume = volume / divider;
		GetComponent<AudioSource> ().clip = aClip;
		GetComponent<AudioSource> ().Play ();
	}
}
