/*
 * Keeps one persistent music object across scenes, destroying extras found by the Music tag, and
 * plays its AudioSource only in scenes above index 2.
 */
using UnityEngine;

[System.Serializable]
public class DisableMusic : MonoBehaviour
{
	public virtual void Awake()
	{
		if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
		{
			Object.Destroy(gameObject);
		}
		Object.DontDestroyOnLoad(this);
	}
	
	public virtual void OnLevelWasLoaded(int level)
	{
		if (level > 2)
		{
			if (PlayerPrefs.GetInt("Music_ON", 1) == 1)
			{
				if (!GetComponent<AudioSource>().isPlaying)
				{
					GetComponent<AudioSource>().Play();
				}
			}
		}
		else
		{
			GetComponent<AudioSource>().Stop();
		}
	}
}
