/*
 * Static helpers that blend two Vector3 values a and b by a parameter t, where t of 0 gives a and
 * t of 1 gives b, along straight, quadratic, cubic and overshooting curves. Each method maps t
 * through its curve and scales the whole offset b - a by the result.
 */
using UnityEngine;

public class Animator {
	// Linear
	public static Vector3 linear(Vector3 a, Vector3 b, float t) {
		return a + (b - a) * t;
	}
	
	// Easing
	public static Vector3 easeInQuad(Vector3 a, Vector3 b, float t) {
		return (a + (b - a) * t * t);
	}
	
	public static Vector3 easeOutQuad(Vector3 a, Vector3 b, float t) {
		return -(b - a) * t * (t - 2) + a;
	}
	
	public static Vector3 easeInOutQuad(Vector3 a, Vector3 b, float t) {
		// Doubling t splits the range into two halves. For example, t 0.25 becomes 0.5 and gives a
		// + 0.125(b - a).
		t *= 2;
		if (t < 1) return a + (b - a) * 0.5f * t * t;
		t--;
		return -(b - a) * 0.5f * (t * (t - 2) - 1) + a;
	}
	
	public static Vector3 easeInCubic(Vector3 a, Vector3 b, float t) {
		return (b - a) * t * t * t + a;
	}
	
	public static Vector3 easeOutCubic(Vector3 a, Vector3 b, float t) {
		t--;
		return (b - a) * (t * t * t + 1) + a;
	}
	
	public static Vector3 easeInOutCubic(Vector3 a, Vector3 b, float t) {
		t *= 2;
		if (t < 1) return (b - a) * t * t * t * 0.5f + a;
		t -= 2;
		return (b - a) * (t * t * t + 2) * 0.5f + a;
	}
	
	public static Vector3 easeInBack (Vector3 a, Vector3 b, float t) {
    		// With s the curve first moves behind a. At t 0.5 the factor is 0.25 × (2.70158 × 0.5
    		// - 1.70158), about -0.088.
    		float s = 1.70158f;
	  	return (b-a)*t*t*((s+1)*t - s) + a;
	}
	
	public static Vector3 easeOutBack (Vector3 a, Vector3 b, float t) {
    		float s = 1.70158f;
    		t--;
	  	return (b-a)*(t*t*((s+1)*t + s) + 1) + a;
	}
	
	public static Vector3 easeInOutBack (Vector3 a, Vector3 b, float t) {
		float s = 1.70158f * 1.525f;
		t *= 2;
		if (t < 1) return (b - a) * 0.5f * (t * t * ((s + 1) * t - s)) + a;
		t -= 2;
		return (b - a) * 0.5f * (t * t * ((s + 1) * t + s) + 2) + a;
	}
}
