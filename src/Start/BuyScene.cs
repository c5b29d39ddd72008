using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The buy screen (BuyController): the background plane (its picture is the next episode's,
	/// set by BuyController), the full version at the left, the next episode at the right with a
	/// thumbnail for each of episodes 2..5 (BuyController shows the one the profile manager's
	/// "unlocked" points at), Back and Restore at the bottom.
	/// </summary>
	public static void Buy()
	{
		MainCamera();
		MeshRenderer plane = Sprite("Plane", null, new Vector3(0f, 0f, 5f));

		Transform t = Node("BuyController", null, Vector3.zero).transform;
		Vector3 size = new Vector3(2.6f, 0.6f, 0.1f);
		Transform buttons = Node("Buttons", t, new Vector3(0f, -3.2f, -1f)).transform;
		Button<ButtonShared>("ButtonBack", buttons, new Vector3(-3.6f, 0f, 0f), new Vector3(2f, 0.6f, 0.1f));
		Button<ButtonShared>("ButtonRestore", buttons, new Vector3(3.6f, 0f, 0f), new Vector3(2f, 0.6f, 0.1f));

		Transform left = Node("ColumnLeft", t, new Vector3(-2.5f, 0f, -1f)).transform;
		Text("TextBody", left, new Vector3(0f, 0.6f, -0.1f), string.Empty).gameObject.AddComponent<TextWrapper>().size = new Vector2(400f, 200f);
		Button<ButtonShared>("ButtonUnlock", left, new Vector3(0f, -1.8f, -0.1f), size);

		Transform right = Node("ColumnRight", t, new Vector3(2.5f, 0f, -1f)).transform;
		Text("TextBody", right, new Vector3(0f, 0.2f, -0.1f), string.Empty).gameObject.AddComponent<TextWrapper>().size = new Vector2(400f, 100f);
		Button<ButtonShared>("ButtonUnlock", right, new Vector3(0f, -1.8f, -0.1f), size);
		Transform thumbnails = Node("Thumbnails", right, new Vector3(0f, 1.8f, 0f)).transform;
		GameObject[] levelThumbnails = new GameObject[4];
		for (int i = 0; i < levelThumbnails.Length; i++)
		{
			levelThumbnails[i] = Sprite("Episode" + (i + 2), thumbnails, Vector3.zero).gameObject;
		}

		BuyController buy = t.gameObject.AddComponent<BuyController>();
		buy.levelThumbnails = levelThumbnails;
		buy.plane = plane.gameObject;
		buy.music = Resources.Load("Audio/Music/Buy", typeof(AudioClip)) as AudioClip;
	}

	/// <summary>The other buy screen (BuyScreen): Buy, Back and Restore over a background.</summary>
	public static void BuyScreen()
	{
		MainCamera();
		Sprite("Background", null, new Vector3(0f, 0f, 5f));

		Transform t = Node("BuyScreen", null, Vector3.zero).transform;
		Vector3 size = new Vector3(2.6f, 0.6f, 0.1f);
		Button<ButtonShared>("BuyButton", t, new Vector3(0f, 0f, -1f), size);
		Button<ButtonShared>("BackButton", t, new Vector3(-3.6f, -3.2f, -1f), new Vector3(2f, 0.6f, 0.1f));
		Button<ButtonShared>("RestoreButton", t, new Vector3(3.6f, -3.2f, -1f), new Vector3(2f, 0.6f, 0.1f)).SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_RESTORE"));
		t.gameObject.AddComponent<BuyScreen>();
	}
}
