using UnityEngine;

[System.Serializable]
public class MenuController : MonoBehaviour
{
	public GameObject mainScreen;
	public GameObject[] subScreens;
	public Animator screenAnimator;
	
	// back from a sub-menu: the screen-change animation plays, its end calls SwitchScreen
	public virtual void ButtonBack()
	{
		screenAnimator.Play("ScreenChange");
	}
	
	public virtual void SwitchScreen()
	{
		foreach (GameObject screen in subScreens)
		{
			screen.SetActive(false);
		}
		mainScreen.SetActive(true);
	}
}
