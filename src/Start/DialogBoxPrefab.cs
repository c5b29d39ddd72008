using UnityEngine;

public static partial class Scenes
{
	static GameObject dialogBox;

	/// <summary>
	/// The dialog cloud (DialogBoxController), a prefab built once: its fader, the text (a
	/// TextWrapper 400 pixels wide, 40 characters) on the child "Text", and the nine parts of the
	/// cloud around it. The cloud is 200x100 pixels (2x1 world units) with 20-pixel corners;
	/// ShowText moves the edges out and stretches the middle parts to fit the text.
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
				TextMesh text = Text("Text", t, new Vector3(0f, 0f, -0.02f), string.Empty);
				box.wraper = text.gameObject.AddComponent<TextWrapper>();
				box.wraper.size = new Vector2(400f, 100f);
				box.db_C = Sprite("db_C", t, new Vector3(0f, 0f, -0.01f)).transform;
				box.db_L = Sprite("db_L", t, new Vector3(-0.9f, 0f, -0.01f)).transform;
				box.db_R = Sprite("db_R", t, new Vector3(0.9f, 0f, -0.01f)).transform;
				box.db_T = Sprite("db_T", t, new Vector3(0f, 0.4f, -0.01f)).transform;
				box.db_B = Sprite("db_B", t, new Vector3(0f, -0.4f, -0.01f)).transform;
				box.db_TL = Sprite("db_TL", t, new Vector3(-0.9f, 0.4f, -0.01f)).transform;
				box.db_TR = Sprite("db_TR", t, new Vector3(0.9f, 0.4f, -0.01f)).transform;
				box.db_BL = Sprite("db_BL", t, new Vector3(-0.9f, -0.4f, -0.01f)).transform;
				box.db_BR = Sprite("db_BR", t, new Vector3(0.9f, -0.4f, -0.01f)).transform;
				box.sizeGlobal = new Vector2(200f, 100f);
				box.sizeCorner = new Vector2(20f, 20f);
				box.sizeCenter = new Vector2(160f, 60f);
				return go;
			});
		}
		return dialogBox;
	}
}
