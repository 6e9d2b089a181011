/*
 * Switches the main camera to forward rendering when Shadows_ON is 1.
 */
using UnityEngine;

[System.Serializable]
public class DisableShadows : MonoBehaviour
{
	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("Shadows_ON") == 1)
		{
			Camera.main.renderingPath = RenderingPath.Forward;
		}
	}
}
