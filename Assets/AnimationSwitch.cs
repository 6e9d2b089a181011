/*
 * Forwards a screen-switch call to the assigned MenuController's SwitchScreen.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSwitch : MonoBehaviour
{
	public MenuController mc;
	
	public virtual void SwitchScreen()
	{
		mc.SwitchScreen();
	}
}
