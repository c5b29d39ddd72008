using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part, as a device runs the game: the frame loop, the first scene, and typed commands
/// turned into the engine's input.
///   dotnet run --project player -- [--data DIR] [--scene NAME] [--log FILE] [SCRIPT]
/// Commands (from SCRIPT or standard input): tap NAME, drag NAME NAME, type TEXT, key NAME,
/// wait SECONDS, show, quit. NAME is an object's name or the end of its path ("Window/ButtonOk").
/// </summary>
public static class Player
{
	public const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		string script = null, scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
				Application.persistentDataPath = args[++i];
			else if (args[i] == "--scene")
				scene = args[++i];
			else if (args[i] == "--log")
				UnityEngine.Debug.output = new StreamWriter(args[++i]) { AutoFlush = true };
			else
				script = args[i];
		}
		Start(scene);
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(line.Trim(), Console.Out))
					break;
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
		}
		UnityEngine.Debug.output.Flush();
		return 0;
	}

	/// <summary>Boots the game and runs its first scene (or the one named) until it settles.</summary>
	public static void Start(string scene)
	{
		GameStart.Boot();
		if (scene == null)
			Application.LoadLevel(0);
		else
			Loading.SafeLoad(scene);
		Frames(1);
		// The splash hands on to 00_Loading at its 150th frame, and that to the scene asked for.
		Frames(scene == null ? 160 : 10);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.RunFrame(FrameTime);
	}

	/// <summary>Runs one command; false once the player should stop.</summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "tap":
				Tap(Find(arg));
				break;
			case "drag":
				string[] names = arg.Split(' ');
				Vector2 from = ScreenPoint(Find(names[0])), to = ScreenPoint(Find(names[1]));
				Input.SetTouches(new Touch(0, from, TouchPhase.Began));
				Frames(1);
				for (int step = 1; step <= 10; step++)
				{
					Input.SetTouches(new Touch(0, Vector3.Lerp(from, to, step / 10f), TouchPhase.Moved));
					Frames(1);
				}
				Input.SetTouches(new Touch(0, to, TouchPhase.Ended));
				Frames(15);
				break;
			case "type":
				if (iPhoneKeyboard.current == null)
					output.WriteLine("no keyboard is open");
				else
					iPhoneKeyboard.current.text = arg;
				Frames(5);
				break;
			case "key":
				Input.SetKeys((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Frames(15);
				break;
			case "wait":
				Frames((int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / FrameTime));
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("commands: tap NAME, drag NAME NAME, type TEXT, key NAME, wait SECONDS, show, quit");
				break;
		}
		if (Engine.quit)
			output.WriteLine("the game quit");
		return !Engine.quit;
	}

	/// <summary>The active object of that name (or path end): one that takes touches first, then the nearest.</summary>
	public static GameObject Find(string name)
	{
		GameObject best = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			GameObject go = t.gameObject;
			if (("/" + Path(t)).EndsWith("/" + name) && (best == null || Touchable(go) > Touchable(best) || (Touchable(go) == Touchable(best) && Centre(go).z < Centre(best).z)))
				best = go;
		}
		if (best == null)
			throw new ArgumentException("nothing on screen is called " + name);
		return best;
	}

	static int Touchable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return c == null ? 0 : c.enabled ? 2 : 1;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static Vector3 Centre(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		SphereCollider sphere = go.GetComponent<SphereCollider>();
		return go.transform.TransformPoint(box != null ? box.center : sphere != null ? sphere.center : Vector3.zero);
	}

	/// <summary>A touch that begins and ends at that object's screen point.</summary>
	public static void Tap(GameObject target)
	{
		Vector2 at = ScreenPoint(target);
		Input.SetTouches(new Touch(0, at, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(new Touch(0, at, TouchPhase.Ended));
		Frames(15);
	}

	/// <summary>Where that object's collider centre is on the screen, for the orthographic camera.</summary>
	public static Vector2 ScreenPoint(GameObject target)
	{
		return ScreenPoint(Centre(target));
	}

	/// <summary>Where that world point is on the screen: the inverse of Camera.ScreenToWorldPoint.</summary>
	static Vector2 ScreenPoint(Vector3 position)
	{
		Camera camera = Camera.main;
		Vector3 offset = Quaternion.Inverse(camera.transform.rotation) * (position - camera.transform.position);
		float aspect = (float)Screen.width / Screen.height;
		return new Vector2((offset.x / (2f * camera.orthographicSize * aspect) + 0.5f) * Screen.width, (offset.y / (2f * camera.orthographicSize) + 0.5f) * Screen.height);
	}

	static bool OnScreen(Vector3 position)
	{
		Vector2 point = ScreenPoint(position);
		return point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
	}

	/// <summary>The scene's name and the texts on screen.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (text.gameObject.active && !string.IsNullOrEmpty(text.text) && (text.renderer == null || text.renderer.enabled) && OnScreen(text.transform.position))
				output.WriteLine("  " + Path(text.transform) + ": " + text.text.Replace("\n", " / "));
	}
}
