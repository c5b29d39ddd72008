/*
 * Debug GUI that loads the episode background textures one by one and then frees them again.
 */
using UnityEngine;

/// <summary>
/// Debug unloading of all levels' resources class
/// </summary>
public class DebugResources : MonoBehaviour 
{
	Texture2D currentTexture = null;
	int texNumber = 1;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnGUI()
	{
		if (GUILayout.Button("LoadTexture"))
		{
			currentTexture = Resources.Load("Episode_BG_0" + texNumber + "_hd") as Texture2D;
			Debug.Log(currentTexture.name);             
			++texNumber;
			// Cycles 1 to 5, so the loaded names run from Episode_BG_01_hd to Episode_BG_05_hd.
			if (texNumber > 5)
			{
				texNumber = 1;
			}
		}
		if (GUILayout.Button("Unlaod"))
		{
			// The reference is dropped first so that UnloadUnusedAssets can free the texture.
			currentTexture = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
