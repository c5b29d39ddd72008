/*
 * Serializable pairing of a sound type with the clip that plays it.
 */
using System;
using UnityEngine;

[Serializable]
public class CSoundPair
{
	public CSoundPair ()
	{
	}
	public ESoundType   sound_type;
	public AudioClip    audio_clip;
}
