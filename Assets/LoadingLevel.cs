/*
 * Shows a small activity indicator, yields once, then loads the scene named in
 * GameController.levelName. The first time "Classic" loads, it also sets the Classic_1 flag and
 * adds the Tutorial scene on top.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingLevel : MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine("Load");
	}
	
	public virtual IEnumerator Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
		if (PlayerPrefs.GetInt("Classic_1") == 0 && GameController.levelName == "Classic")
		{
			PlayerPrefs.SetInt("Classic_1", 1);
			Application.LoadLevel(GameController.levelName);
			Application.LoadLevelAdditive("Tutorial");
		}
		else
		{
			Application.LoadLevel(GameController.levelName);
		}
	}
}
