/*
 * A Unity component whose start, per-frame and GUI callbacks are all empty.
 */
using UnityEngine;

public class ScreenInfo : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	void OnGUI()
	{
	}
}
