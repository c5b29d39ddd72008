using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 05_minigame_hob: what the source keeps of the hidden-object minigame, HOBController (whose
	/// hobType the map set) and the steam over the cauldron (HOBBoiling). The game itself is not in
	/// the source, so the scene has no way on; a text stands for the room's picture.
	/// </summary>
	public static void Hob()
	{
		MainCamera();
		Sprite("Background", null, new Vector3(0f, 0f, 1f));
		new GameObject("HOBController").AddComponent<HOBController>();
		Text("Room", null, new Vector3(0f, 2.5f, 0f), "[hidden-object room " + HOBController.hobType + "]");
		Sprite("Boiling", null, new Vector3(0f, -1f, 0.5f)).gameObject.AddComponent<HOBBoiling>();
		global::Loading.SafeHide();
	}
}
