/*
 * Plays named sound effects through the AudioSource on the same object, which Awake caches and
 * mutes when the SFX setting is off; callers pick a clip by its string name.
 */
using UnityEngine;

[System.Serializable]
public class AudioManager : MonoBehaviour
{
	public AudioClip complete;
	public AudioClip dropped;
	public AudioClip fail;
	public AudioClip hitted;
	public AudioClip next;
	public AudioClip push;
	public AudioClip slide;
	public AudioClip draw;
	AudioSource ad;
	
	public virtual void Awake()
	{
		ad = GetComponent<AudioSource>();
		// GetInt returns 0 for a missing key, so sound starts muted until SFX_ON is saved as
		// nonzero.
		if (PlayerPrefs.GetInt("SFX_ON") == 0)
		{
			ad.mute = true;
		}
	}
	
	public virtual void PlayAudio(string sfx)
	{
		// Resets to full volume because the two-argument overload leaves its volume on the shared
		// source; a name that matches no case plays nothing.
		ad.volume = 1;
		switch (sfx)
		{
			case "Complete":
			{
				ad.PlayOneShot(complete);
				break;
			}
			case "Dropped":
			{
				ad.PlayOneShot(dropped);
				break;
			}
			case "Fail":
			{
				ad.PlayOneShot(fail);
				break;
			}
			case "Hitted":
			{
				ad.PlayOneShot(hitted);
				break;
			}
			case "Next":
			{
				ad.PlayOneShot(next);
				break;
			}
			case "Push":
			{
				ad.PlayOneShot(push);
				break;
			}
			case "Slide":
			{
				ad.PlayOneShot(slide);
				break;
			}
			case "Draw":
			{
				ad.PlayOneShot(draw);
				break;
			}
		}
	}
	
	public virtual void PlayAudio(string sfx, float volume)
	{
		ad.volume = volume;
		switch (sfx)
		{
			case "Dropped":
			{
				ad.PlayOneShot(dropped);
				break;
			}
			case "Hitted":
			{
				ad.PlayOneShot(hitted);
				break;
			}
			case "Slide":
			{
				ad.PlayOneShot(slide);
				break;
			}
		}
	}
}
