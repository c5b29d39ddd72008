using UnityEngine;

/// <summary>
/// The builders every scene shares: plain objects, the camera, texts, buttons, and the window
/// system (GUIWindowStack with its window templates, GUIAnchor). Screen: 1024x768 with the
/// camera's orthographic size 3.84, so 100 pixels a world unit, x -5.12..5.12, y -3.84..3.84.
/// Windows are centred at the GUIAnchor (z -5, in front of the scene); each window's own
/// BoxCollider covers the screen and blocks the touches behind it while it is shown; its buttons
/// sit 0.1 in front of it.
/// </summary>
public static partial class Scenes
{
	static Font font;

	static GameObject windowMessageBox;
	static GameObject windowShopMessage;
	static GameObject windowOptions;
	static GameObject windowInGameMenu;
	static GameObject windowAddProfile;
	static GameObject windowSelectProfile;

	/// <summary>An empty object; local position and scale as given in the scene.</summary>
	public static GameObject Node(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>An object drawn with a material of its own (a sprite, a background).</summary>
	public static MeshRenderer Sprite(string name, Transform parent, Vector3 localPosition)
	{
		MeshRenderer renderer = Node(name, parent, localPosition).AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material();
		return renderer;
	}

	/// <summary>"Main Camera": orthographic, at (0,0,-10) looking along +z.</summary>
	public static Camera MainCamera()
	{
		Camera camera = Node("Main Camera", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		camera.orthographicSize = ResolutionManager.Instance().ortho;
		return camera;
	}

	public static TextMesh Text(string name, Transform parent, Vector3 localPosition, string text)
	{
		if (font == null)
		{
			font = new Font();
			font.name = "Font";
			font.material = new Material();
		}
		GameObject go = Sprite(name, parent, localPosition).gameObject;
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.font = font;
		mesh.characterSize = ResolutionManager.Instance().gameplay_dialogFontSize;
		mesh.anchor = TextAnchor.MiddleCenter;
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// A button: a BoxCollider of that size, the button script, a renderer, and its title (a
	/// TextMesh on the child "Title"). Give it a z in front of what lies behind it.
	/// </summary>
	public static T Button<T>(string name, Transform parent, Vector3 localPosition, Vector3 size) where T : ButtonShared
	{
		GameObject go = Sprite(name, parent, localPosition).gameObject;
		go.AddComponent<BoxCollider>().size = size;
		Text("Title", go.transform, new Vector3(0f, 0f, -0.01f), string.Empty);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// GUIWindowStack (with the four window templates) and GUIAnchor, with no elements for the
	/// anchor to take in at its Start.
	/// </summary>
	public static void GuiRoot()
	{
		GUIWindowStack stack = Node("GUIWindowStack", null, Vector3.zero).AddComponent<GUIWindowStack>();
		stack.templateGUIWindowInGameMenu = WindowInGameMenu();
		stack.templateGUIWindowMessageBox = WindowMessageBox();
		stack.templateGUIWindowOptions = WindowOptions();
		stack.templateGUIWindowShopMessage = WindowShopMessage();

		GUIAnchor anchor = Node("GUIAnchor", null, new Vector3(0f, 0f, -5f)).AddComponent<GUIAnchor>();
		anchor.listOfElementsToAdd = new Transform[0];
	}

	// ---------------- window templates (prefabs, built once)

	/// <summary>A window's root: its BoxCollider blocks touches while it is shown, and its fader fades all it holds.</summary>
	static T Window<T>(string name) where T : GUIWindowBase
	{
		GameObject go = Node(name, null, Vector3.zero);
		go.AddComponent<BoxCollider>().size = new Vector3(20.48f, 15.36f, 0.1f);
		go.AddComponent<GUIFadeController>();
		return go.AddComponent<T>();
	}

	/// <summary>A window template: built the first time it is asked for, then the same prefab.</summary>
	static GameObject WindowTemplate(ref GameObject template, System.Func<GameObject> build)
	{
		if (template == null)
			template = Resources.Prefab(null, build);
		return template;
	}

	static readonly Vector3 windowButton = new Vector3(2f, 0.6f, 0.1f);

	static void MessageBoxParts(Transform window)
	{
		Text("DialogTitle", window, new Vector3(0f, 1.5f, -0.1f), string.Empty);
		TextMesh body = Text("DialogBody", window, new Vector3(0f, 0.7f, -0.1f), string.Empty);
		body.gameObject.AddComponent<TextWrapper>().size = new Vector2(600f, 150f);
		Button<ButtonShared>("ButtonOk", window, new Vector3(-1.2f, -0.8f, -0.1f), windowButton);
		Button<ButtonShared>("ButtonCancel", window, new Vector3(1.2f, -0.8f, -0.1f), windowButton);
	}

	public static GameObject WindowMessageBox()
	{
		return WindowTemplate(ref windowMessageBox, delegate
		{
			GUIWindowMessageBox window = Window<GUIWindowMessageBox>("GUIWindowMessageBox");
			MessageBoxParts(window.transform);
			return window.gameObject;
		});
	}

	public static GameObject WindowShopMessage()
	{
		return WindowTemplate(ref windowShopMessage, delegate
		{
			GUIWindowShopMessage window = Window<GUIWindowShopMessage>("GUIWindowShopMessage");
			MessageBoxParts(window.transform);
			return window.gameObject;
		});
	}

	static UISlider Slider(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Sprite(name, parent, localPosition).gameObject;
		go.AddComponent<BoxCollider>().size = new Vector3(3.6f, 0.4f, 0.1f);
		Sprite("Thumb", go.transform, new Vector3(0f, 0f, -0.01f));
		return go.AddComponent<UISlider>();
	}

	public static GameObject WindowOptions()
	{
		return WindowTemplate(ref windowOptions, delegate
		{
			GUIWindowOptions window = Window<GUIWindowOptions>("GUIWindowOptions");
			Transform t = window.transform;
			Text("DialogTitle", t, new Vector3(0f, 1.5f, -0.1f), string.Empty);
			Button<ButtonShared>("ButtonClose", t, new Vector3(0f, -1.3f, -0.1f), windowButton);
			Text("TextMusicVolume", t, new Vector3(-2.8f, -2.3f, -0.1f), string.Empty);
			Slider("MusicVolume", t, new Vector3(0.2f, -2.3f, -0.1f));
			Text("TextSoundVolume", t, new Vector3(-2.8f, -3.1f, -0.1f), string.Empty);
			Slider("SoundVolume", t, new Vector3(0.2f, -3.1f, -0.1f));
			return window.gameObject;
		});
	}

	public static GameObject WindowInGameMenu()
	{
		return WindowTemplate(ref windowInGameMenu, delegate
		{
			GUIWindowInGameMenu window = Window<GUIWindowInGameMenu>("GUIWindowInGameMenu");
			Transform t = window.transform;
			Vector3 size = new Vector3(2.6f, 0.6f, 0.1f);
			Text("DialogTitle", t, new Vector3(0f, 1.8f, -0.1f), string.Empty);
			Button<ButtonShared>("ButtonResume", t, new Vector3(0f, 1.0f, -0.1f), size);
			Button<ButtonShared>("ButtonOptions", t, new Vector3(0f, 0.3f, -0.1f), size);
			Button<ButtonShared>("ButtonRestart", t, new Vector3(0f, -0.4f, -0.1f), size);
			Button<ButtonShared>("ButtonQuit", t, new Vector3(0f, -1.1f, -0.1f), size);
			return window.gameObject;
		});
	}

	/// <summary>The name dialog; shown, it moves up by menuMain_addProfileOffset (1) while the keyboard is open.</summary>
	public static GameObject WindowAddProfile()
	{
		return WindowTemplate(ref windowAddProfile, delegate
		{
			GUIAddProfile window = Window<GUIAddProfile>("GUIAddProfile");
			Transform t = window.transform;
			Text("DialogTitle", t, new Vector3(0f, 0.6f, -0.1f), string.Empty);
			Button<ButtonShared>("ButtonName", t, new Vector3(0f, -0.4f, -0.1f), new Vector3(4f, 0.6f, 0.1f));
			Button<ButtonShared>("ButtonAdd", t, new Vector3(-1.2f, -1.5f, -0.1f), windowButton);
			Button<ButtonShared>("ButtonCancel", t, new Vector3(1.2f, -1.5f, -0.1f), windowButton);
			window.templateMessageBoxProfileExist = WindowMessageBox();
			return window.gameObject;
		});
	}

	/// <summary>
	/// The profile list: Checkbox0..3 in a column (each with its "Selected" mark); ButtonAdd, to
	/// their right, moves to the height of the first empty slot.
	/// </summary>
	public static GameObject WindowSelectProfile()
	{
		return WindowTemplate(ref windowSelectProfile, delegate
		{
			GUISelectProfile window = Window<GUISelectProfile>("GUISelectProfile");
			Transform t = window.transform;
			Text("DialogTitle", t, new Vector3(0f, 2.3f, -0.1f), string.Empty);
			for (int i = 0; i < 4; i++)
			{
				Checkbox checkbox = Button<Checkbox>("Checkbox" + i, t, new Vector3(-1.0f, 1.5f - 0.7f * i, -0.1f), new Vector3(3f, 0.6f, 0.1f));
				Sprite("Selected", checkbox.transform, new Vector3(-1.3f, 0f, -0.01f));
			}
			Button<ButtonShared>("ButtonAdd", t, new Vector3(1.9f, 1.5f, -0.1f), new Vector3(1.6f, 0.6f, 0.1f));
			Button<ButtonShared>("ButtonOk", t, new Vector3(-1.2f, -1.6f, -0.1f), windowButton);
			Button<ButtonShared>("ButtonRemove", t, new Vector3(1.2f, -1.6f, -0.1f), windowButton);
			window.templateWindowAddProfile = WindowAddProfile();
			window.templateWindowRemoveProfile = WindowMessageBox();
			return window.gameObject;
		});
	}
}
