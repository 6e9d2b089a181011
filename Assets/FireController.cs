/*
 * Runs a results screen: Start drops any network connection, finds the bottom-left screen corner
 * in world space, and Init shows localized scores from MPController along with a winner line.
 * Update then spawns the prefab once per second and returns to MainMenu on Escape.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FireController : MonoBehaviour
{
	public GameObject prefab;
	public Text wText;
	public Text t1Score;
	public Text t2Score;
	private Vector3 pos;
	private float fireRate;
	private float nextFire;
	private string p1ScoreString;
	private string p2ScoreString;
	private string p1Win;
	private string p2Win;
	
	public FireController()
	{
		fireRate = 1.0f;
	}
	
	public virtual void Start()
	{
		Network.Disconnect();
		pos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, GetComponent<Camera>().nearClipPlane));
		Init();
	}
	
	public virtual void Init()
	{
		string lang;
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			lang = "ru";
		}
		else
		{
			lang = "en";
		}
		p1ScoreString = Localization.SwitchLang("Misc", "t1Score", lang);
		p2ScoreString = Localization.SwitchLang("Misc", "t2Score", lang);
		p1Win = Localization.SwitchLang("Misc", "tPlayer1Win", lang);
		p2Win = Localization.SwitchLang("Misc", "tPlayer2Win", lang);
		if (t1Score != null)
		{
			t1Score.text = p1ScoreString
				+ MPController.p1Score;
		}
		if (t2Score != null)
		{
			t2Score.text = p2ScoreString
				+ MPController.p2Score;
		}
		// A tie is reported as a player 2 win, since player 1 wins only with a strictly higher
		// score.
		if (MPController.p1Score > MPController.p2Score)
		{
			wText.text = p1Win;
		}
		else
		{
			wText.text = p2Win;
		}
	}
	
	public virtual void Update()
	{
		if (Time.time > nextFire)
		{
			nextFire = Time.time + fireRate;
			// The integer Range overload excludes its maximum, so x is a whole number from -10 to
			// 9.
			Object.Instantiate(prefab, new Vector3(Random.Range(-10, 10), pos.y, 3), Quaternion.identity);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("MainMenu");
		}
	}
}
