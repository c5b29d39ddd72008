/*
 * A singleton transform that GUI elements are parented under so they scale with the camera. Awake
 * sets the camera's orthographic size and an initial scale. LateUpdate then rescales the anchor
 * every frame from the orthographic size and the screen height, using a plain uniform scale in the
 * intro and outro levels. AddChild reparents an element once and sets its local scale from its
 * recorded world scale and a screen-width factor. RemoveChild unparents the element and forgets
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIAnchor : MonoBehaviour
{
	private static GUIAnchor instance;
	public Transform[] listOfElementsToAdd;
	private Dictionary<Transform, Vector3> dictionaryOfScale = new Dictionary<Transform, Vector3>();
	
	/// <summary>
	/// Finds the instance lazily by searching the scene and caches it. It returns null when none
	/// exists.
	/// </summary>
	public static GUIAnchor Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(GUIAnchor)) as GUIAnchor;
			if (instance == null)
			{
				Debug.LogWarning("GUIAnchor nie znaleziony !!!");
			}
		}
		return instance;
	}
	
	private void Awake()
	{
		float ortho = ResolutionManager.Instance().ortho;
		Camera.main.orthographicSize = ResolutionManager.Instance().puzzle_ortho;
		transform.localScale = ortho * 100.0f / (Screen.width * 0.5f) * ResolutionManager.Instance().gameplay_buttonsScale;
	}
	
	private void Start()
	{
		foreach (Transform child in listOfElementsToAdd)
		{
			AddChild(child);
		}
	}
	
	private void LateUpdate()
	{
		if (Application.loadedLevelName.CompareTo("07_Intro") == 0 || Application.loadedLevelName.CompareTo("09_Outro") == 0)
		{
			// The scale gives 100 units per half screen height at the current orthographic size.
			// For example, size 5 on a 768 px tall screen gives 500/384, about 1.30.
			transform.localScale = Camera.main.orthographicSize * 100.0f / (Screen.height * 0.5f) * Vector3.one;
		}
		else
		{
			transform.localScale = Camera.main.orthographicSize * 100.0f / (Screen.height * 0.5f) * ResolutionManager.Instance().gui_anchorScale;
		}
	}
	
	public void AddChild(Transform child)
	{
		AddChild(child, false);
	}
	
	public void AddChild(Transform child, bool naturalSize)
	{
		bool resize = true;
		// widthRatio is 1024 divided by screen width, e.g. 2 on a 512 px wide screen.
		float widthRatio = 1024f / Screen.width;
		Vector3 factor = Vector3.zero;
		// naturalSize halves the recorded scale when the screen is 512 px wide or less and keeps
		// it otherwise. Without naturalSize the scale is multiplied by Screen.width/1024, for
		// example 0.75 at 768 px.
		if (naturalSize)
		{
			if (widthRatio >= 2.0f)
			{
				resize = true;
				factor = Vector3.one * 0.5f;
			}
			else
			{
				resize = true;
				factor = Vector3.one;
			}
		}
		else
		{
			factor.x = 1f / widthRatio;
			factor.y = 1f / widthRatio;
			factor.z = 1f / widthRatio;
		}
		Vector3 lossyScale = child.lossyScale;
		// The world scale is read before reparenting and reused as the local scale. A child that
		// was already added is left unchanged.
		if (!dictionaryOfScale.ContainsKey(child))
		{
			dictionaryOfScale[child] = lossyScale;
			child.parent = base.transform;
			if (resize)
			{
				lossyScale.x *= factor.x;
				lossyScale.y *= factor.y;
				lossyScale.z *= factor.z;
			}
			child.localScale = lossyScale;
		}
		else
		{
			Debug.LogWarning("Ponowna proba dodania dialogu do kolecji");
		}
	}
	
	public void RemoveChild(Transform child)
	{
		child.parent = null;
		dictionaryOfScale.Remove(child);
	}
}
