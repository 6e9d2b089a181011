using UnityEngine;
using System.Collections;

[System.Serializable]
public class P2Controller : MonoBehaviour
{
	public GameObject FX;
	public AudioClip fxSlide;
	public AudioClip fxHitted;
	public AudioClip fxDropped;
	public bool isMove;
	public bool wasCounted = false;
	Transform radar;
	bool wasFault = false;
	float forceX;
	float forceY;
	float forceZ;
	float volume;

	void Start ()
	{
		radar = transform.Find ("/Radar");
		if (PlayerPrefs.GetInt ("FX_OFF") == 1)
			GetComponent<AudioSource> ().mute = true;
	}

	IEnumerator OnCollisionEnter (Collision collision)
	{
		if (MPController.startGame) {
			if (!wasCounted) {
				MPController.p2MoveCount++;
				wasCounted = true;
				isMove = true;
			}
			if (collision.gameObject.tag == "Enemy")
				PlayAudio (fxHitted, 15);
			if (collision.gameObject.name == "Board")
				PlayAudioV (fxDropped, 10);
			if (collision.gameObject.tag == "Table") {
				if (Network.isServer && MPController.p1Turn)
					Camera.main.GetComponent<NetworkView> ().RPC ("SetScore1P", RPCMode.All, 100);
				PlayAudioV (fxDropped, 15);
				if (!wasFault) {
					if (MPController.p1Turn)
						MPController.maxCombo++;
					
					if (MPController.p2Turn)
						MPController.p2Fault = true;
					
					tag = "Droped";
					wasFault = true;
					MPController.p2Collide = true;
					if (wasCounted) {
						MPController.p2MoveCount--;
						MPController.startCalc = true;
					}
				}
				if (collision.gameObject.name == "Wall") {
					Destroy (gameObject);
				}
				yield return new WaitForSeconds (0.5f);
				Instantiate (FX, transform.position + new Vector3 (0, 0.5f, 0), Quaternion.identity);
				Destroy (gameObject);
			}
		}
		if (collision.gameObject.name == "Player2(Clone)") {
			Destroy (gameObject);
		}
	}

	void Update ()
	{
		if (isMove) {
			if (GetComponent<Rigidbody> ().velocity != Vector3.zero && !wasCounted) {
				MPController.p2MoveCount++;
				wasCounted = true;
			}
			if (GetComponent<Rigidbody> ().velocity == Vector3.zero) {
				isMove = false;
				GetComponent<AudioSource> ().clip = fxSlide;
				StartCoroutine (StartCalc ());
			}
		}
	}

	IEnumerator StartCalc ()
	{
		yield return new WaitForSeconds (0.4f);
		if (wasCounted)
			MPController.p2MoveCount--;
		MPController.startCalc = true;
		wasCounted = false;
	}

	[RPC]
	public void Push (Vector3 force)
	{
		radar.GetComponent<AudioSource> ().Play ();
		GetComponent<AudioSource> ().Play ();
		GetComponent<Rigidbody> ().AddForce (force, ForceMode.Impulse);
	}

	[RPC]
	public void MoveOn ()
	{
		isMove = true;
	}

	public void PlayAudio (AudioClip aClip, int divider)
	{
		forceX = (GetComponent<Rigidbody> ().velocity.x <= 0) ? -GetComponent<Rigidbody> ().velocity.x : GetComponent<Rigidbody> ().velocity.x;
		forceZ = (GetComponent<Rigidbody> ().velocity.z <= 0) ? -GetComponent<Rigidbody> ().velocity.z : GetComponent<Rigidbody> ().velocity.z;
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
