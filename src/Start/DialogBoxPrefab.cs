using UnityEngine;

public static partial class Scenes
{
	static DialogBoxController dialogBox;

	/// <summary>The speech bubble of the intro's and the puzzle's dialogs, built once.</summary>
	public static DialogBoxController DialogBox()
	{
		if (dialogBox == null)
			dialogBox = DialogBoxPrefab("DialogBox");
		return dialogBox;
	}
}
