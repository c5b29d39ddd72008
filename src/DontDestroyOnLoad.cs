using UnityEngine;

/// <summary>
/// Dont destroy game object in other level.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {

	/// <summary>
	/// On awake dontdestroy object
	/// </summary>
	void Awake () {
		// Keeps this object across scene loads; a second copy in a later scene is not removed.
		DontDestroyOnLoad(this.gameObject);
	}
}
