using UnityEngine;

public class PostLoader : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Runs once when this object starts, freeing assets the previous scene no longer
        // references.
        Resources.UnloadUnusedAssets();
	}
	
	// Update is called once per frame
	void Update () 
    {
	    // Called every frame for as long as this component is enabled.
	    Loading.PostLoad();
	}
}
