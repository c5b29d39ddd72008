using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, from a fresh save folder: the engine, the profile manager and
/// PlayerPrefs are process-wide, so every test starts here.
/// </summary>
public static class Harness
{
	public static StringWriter Log = new StringWriter();

	/// <summary>A new empty save folder, and the game started at its first scene (or the one named).</summary>
	public static void Start(string scene = null)
	{
		Fresh();
		Player.Start(scene);
	}

	public static void Fresh()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		CProfileManager.ConfigPath = Application.persistentDataPath + "/" + CProfileManager.rootPathToSaveFile;
		typeof(CProfileManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Log = new StringWriter();
		UnityEngine.Debug.output = Log;
		Engine.exceptions.Clear();
		Engine.quit = false;
	}

	public static string Screen()
	{
		StringWriter s = new StringWriter();
		Player.Show(s);
		return s.ToString();
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Player.Run(c, TextWriter.Null);
		Assert.Empty(Engine.exceptions);
	}

	public static T Find<T>(string name) where T : Component
	{
		return Player.Find(name).GetComponent<T>();
	}
}
