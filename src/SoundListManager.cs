using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds by type. The clips come from Resources "Sounds/&lt;type&gt;" for every
/// ESoundType. Played through SoundManager.
/// </summary>
public class SoundListManager : MonoBehaviour
{
	private static List<CSoundPair> defaultSounds;

	public static void PlaySound(ESoundType type, float volume = 1f)
	{
		foreach (CSoundPair pair in GetDefaultSounds())
		{
			if (pair.sound_type == type)
			{
				SoundManager.Instance().PlaySound(pair.audio_clip, volume);
				return;
			}
		}
	}

	private static List<CSoundPair> GetDefaultSounds()
	{
		if (defaultSounds == null)
		{
			defaultSounds = new List<CSoundPair>();
			foreach (ESoundType type in Enum.GetValues(typeof(ESoundType)))
			{
				CSoundPair pair = new CSoundPair();
				pair.sound_type = type;
				pair.audio_clip = Resources.Load("Sounds/" + type, typeof(AudioClip)) as AudioClip;
				defaultSounds.Add(pair);
			}
		}
		return defaultSounds;
	}
}
