/*
 * Drives the multiplayer menu: each connection button shows one submenu, sets page to 1 and slides
 * rootMenu left, while ButtonBack steps back according to page. The page field is the navigation
 * state, and ButtonJoin sets it to 2; both scroll coroutines share the counter field, which speeds
 * up the slide each frame and is reset to 0 when a slide finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ButtonsMultiplayer : MonoBehaviour
{
	public Transform rootMain;
	public Transform rootMenu;
	public Transform rootWiFiDirect;
	public GameObject menuWifi;
	public GameObject menuWifiDirect;
	public GameObject menuBluetooth;
	public MenuController menuController;
	float counter;
	public int page;
	
	public virtual void ButtonWiFi()
	{
		menuBluetooth.SetActive(false);
		menuWifiDirect.SetActive(false);
		menuWifi.SetActive(true);
		page = 1;
		StartCoroutine(ScrollRight());
	}
	
	public virtual void ButtonWiFiDirect()
	{
		menuBluetooth.SetActive(false);
		menuWifiDirect.SetActive(true);
		menuWifi.SetActive(false);
		page = 1;
		StartCoroutine(ScrollRight());
	}
	
	public virtual void ButtonBluetooth()
	{
		menuBluetooth.SetActive(true);
		menuWifiDirect.SetActive(false);
		menuWifi.SetActive(false);
		page = 1;
		StartCoroutine(ScrollRight());
	}
	
	public virtual void ButtonBack()
	{
		// Page 0 leaves through MenuController; page 3 also calls it but then returns to page 2.
		switch (page)
		{
			case 0:
			{
				menuController.ButtonBack();
				break;
			}
			case 1:
			{
				StartCoroutine(ScrollLeft(rootMenu));
				menuBluetooth.SetActive(false);
				menuWifiDirect.SetActive(false);
				menuWifi.SetActive(false);
				page = 0;
				break;
			}
			case 2:
			{
				StartCoroutine(ScrollLeft(rootWiFiDirect));
				page = 1;
				break;
			}
			case 3:
			{
				menuController.ButtonBack();
				page = 2;
				break;
			}
		}
	}
	
	public virtual void ButtonJoin()
	{
		page = 2;
	}
	
	public virtual IEnumerator ScrollRight()
	{
		while (rootMenu.transform.localPosition.x > -444)
		{
			counter += 5.0f;
			// Lerp clamps t at 1, so x lands exactly on -444 and ends the loop; at 60 fps counter
			// reaches 60 after 12 frames, giving t near 1.
			rootMenu.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-444, 0, 0), Time.deltaTime * counter);
			yield return null;
		}
		counter = 0;
	}
	
	public virtual IEnumerator ScrollLeft(Transform root_)
	{
		while (root_.localPosition.x < 0)
		{
			counter += 5.0f;
			root_.localPosition = Vector3.Lerp(root_.localPosition, Vector3.zero, Time.deltaTime * counter);
			yield return null;
		}
		counter = 0;
	}
}
