/*
 * Runs the same GREE properties setup as the splash screen when its object wakes, in the same
 * order; its GUI pass draws nothing.
 */
using UnityEngine;
using GreeNative;
using Gree.Unity;

public class RenderLoop : MonoBehaviour 
{
	void Awake()
	{
        Debug.LogError("INIT OF !!!");
        
        // Initialize the GREE properties system
        OFPropertiesCustomization.InitializePropertiesSystem();
        // Load the platform preferences and send them to the native system
	    UnityToNativeProperties.LoadAndSendPropertiesToNative();
	}
	
	void OnGUI()
	{

	}
}
