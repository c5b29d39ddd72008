/*
 * Extension methods for Unity's Animation. One fetches a state by its position in enumeration
 * order and returns null past the end. The other is a coroutine that plays the animation and calls
 * onComplete once playback stops.
 */
using UnityEngine;
using System.Collections;

public static class Extension_Animation {
	public static AnimationState GetAnim(this Animation animation, int index) {
		int current = 0;
		
		foreach(AnimationState state in animation) {
			if (current == index) {
				return state;
			}
			
			current++;
		}
		
		Debug.LogError("Index out of bouds: " + animation);
		return null;
	}
	
	public static IEnumerator Play(this Animation animation, System.Action onComplete) {
		animation.Play();
		
		while(animation.isPlaying) {
			yield return null;
		}
		
		onComplete();
	}
}
