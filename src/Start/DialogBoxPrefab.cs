using UnityEngine;

public static partial class Scenes
{
	static GameObject dialogBox;

	/// <summary>The speech bubble of the intro's and the puzzle's dialogs, built once.</summary>
	public static GameObject DialogBox()
	{
		if (dialogBox == null)
			dialogBox = DialogBoxPrefab("DialogBox").gameObject;
		return dialogBox;
	}
}
