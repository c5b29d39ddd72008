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

	/// <summary>A new empty save folder, and the game started at that scene (through 00_Loading).</summary>
	public static void Start(string scene = "01_MainMenu")
	{
		Fresh();
		Player.Start(scene);
	}

	/// <summary>The player as its own process, from the splash: what it printed for these commands.</summary>
	public static string RunPlayer(params string[] commands)
	{
		System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(Directory.CreateTempSubdirectory("game-test").FullName);
		start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
		using (System.Diagnostics.Process player = System.Diagnostics.Process.Start(start))
		{
			player.StandardInput.Write(string.Join("\n", commands) + "\n");
			player.StandardInput.Close();
			string error = player.StandardError.ReadToEndAsync().Result;
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output + error;
		}
	}

	/// <summary>A new empty save folder with one profile, Ann, the current one.</summary>
	public static SProfile NewProfile()
	{
		Fresh();
		CProfileManager.Instance().CreateProfileName("Ann");
		return CProfileManager.Instance().CurrentProfile();
	}

	/// <summary>The profiles as the save file holds them.</summary>
	public static CProfileManager Saved()
	{
		return CProfileManager.Load(CProfileManager.ConfigPath);
	}

	/// <summary>A new profile at that chapter of episode 0 (with that pet), and the game started in the bar.</summary>
	public static SProfile StartBar(int chapter, EPetType pet = EPetType.NONE)
	{
		SProfile profile = NewProfile();
		UnityEngine.Random.seed = 7;
		profile.currentChapter = chapter;
		if (pet != EPetType.NONE)
		{
			CProfileManager.Instance().UnlockPet(pet);
			profile.barItemsData.currentPet = pet;
		}
		Player.Start("03_Location");
		Assert.Equal("03_Location", Application.loadedLevelName);
		return profile;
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
