using UnityEngine;

public static partial class Scenes
{
	static GameObject dialogBox;

	/// <summary>
	/// The speech bubble (DialogBoxController): its fader, the text (a TextWrapper 500 pixels
	/// wide) and the nine parts of the cloud. The centre part is 1x1 unit (100x100 pixels), the
	/// corners and edges 0.2 units thick; laid out for sizeGlobal 140x140 pixels, which
	/// SetCloud stretches to the wrapped text.
	/// </summary>
	public static GameObject DialogBox()
	{
		if (dialogBox == null)
		{
			dialogBox = Resources.Prefab(null, delegate
			{
				GameObject go = Node("DialogBox", null, Vector3.zero);
				Transform t = go.transform;
				DialogBoxController box = go.AddComponent<DialogBoxController>();
				box.fader = go.AddComponent<FadeController>();
				TextMesh text = Text("Text", t, new Vector3(0f, 0f, -0.05f), string.Empty);
				box.wraper = text.gameObject.AddComponent<TextWrapper>();
				box.wraper.size = new Vector2(500f, 100f);
				box.db_C = Sprite("db_C", t, Vector3.zero).transform;
				box.db_L = Sprite("db_L", t, new Vector3(-0.6f, 0f, 0f)).transform;
				box.db_R = Sprite("db_R", t, new Vector3(0.6f, 0f, 0f)).transform;
				box.db_T = Sprite("db_T", t, new Vector3(0f, 0.6f, 0f)).transform;
				box.db_B = Sprite("db_B", t, new Vector3(0f, -0.6f, 0f)).transform;
				box.db_TL = Sprite("db_TL", t, new Vector3(-0.6f, 0.6f, 0f)).transform;
				box.db_TR = Sprite("db_TR", t, new Vector3(0.6f, 0.6f, 0f)).transform;
				box.db_BL = Sprite("db_BL", t, new Vector3(-0.6f, -0.6f, 0f)).transform;
				box.db_BR = Sprite("db_BR", t, new Vector3(0.6f, -0.6f, 0f)).transform;
				box.sizeGlobal = new Vector2(140f, 140f);
				box.sizeCorner = new Vector2(20f, 20f);
				box.sizeCenter = new Vector2(100f, 100f);
				return go;
			});
		}
		return dialogBox;
	}
}
