/*
 * Splash screen. Awake sets up the GREE properties system before sending properties to native
 * code. Update then counts frames, loads the loading scene and quits on Android back.
 */
using UnityEngine;

using GreeNative;
using Gree.Unity;

/// <summary>
/// Class of the splash screen when app starts
/// </summary>
public class CSplash : MonoBehaviour
{
    int timeToStart = 0;
    
	void Awake()
	{
        // Initialize the GREE properties system
        OFPropertiesCustomization.InitializePropertiesSystem();
        // Load the platform preferences and send them to the native system
	    UnityToNativeProperties.LoadAndSendPropertiesToNative();
	}

	void Start()
	{
	}

	void Update()
	{
        timeToStart++;
        
        // Counts frames, not seconds: at 30 fps this is 5 seconds. The equality test fires only
        // once.
        if(timeToStart == 150)
        {
			Application.LoadLevel("00_Loading");
		}
        
		if (
			(Application.platform == RuntimePlatform.Android) &&
			(Input.GetKey(KeyCode.Escape))
		)
		{
			Application.Quit();
		}
	}
}
