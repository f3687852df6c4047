/*
 * Plays the assigned clip through SoundManager on click, if one is set.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour 
{
	public AudioClip sound;

	void OnClick()
	{
		if(sound != null)
		{
			SoundManager.PlaySFX(sound);
		}
	}
}
