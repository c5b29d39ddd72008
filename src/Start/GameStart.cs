using UnityEngine;

/// <summary>
/// The game's start outside Unity: its list of levels in build order, and the prefabs its code
/// loads through Resources. Each level is built by code that makes the objects the Unity scene
/// held and sets their fields, as the scene did.
/// </summary>
public static class GameStart
{
	static bool booted;

	public static void Boot()
	{
		if (booted)
			return;
		booted = true;
		Application.RegisterLevel("Splash", Scenes.Splash);
		Application.RegisterLevel("00_Loading", Scenes.Loading);
		Application.RegisterLevel("01_MainMenu", Scenes.MainMenu);
		Application.RegisterLevel("02_Map", Scenes.Map);
		Application.RegisterLevel("03_Location", Scenes.Location);
		Application.RegisterLevel("04_Shop", Scenes.Shop);
		Application.RegisterLevel("05_minigame_hob", Scenes.Hob);
		Application.RegisterLevel("06_minigame_puzzle", Scenes.Puzzle);
		Application.RegisterLevel("07_Intro", Scenes.Intro);
		Application.RegisterLevel("BuyController", Scenes.Buy);
		Application.RegisterLevel("BuyScreen", Scenes.BuyScreen);
		Scenes.RegisterPrefabs();
	}
}

public static partial class Scenes
{
	/// <summary>The first scene: the splash runs the GREE property set-up, then loads 00_Loading.</summary>
	public static void Splash()
	{
		MainCamera();
		new GameObject("Splash").AddComponent<CSplash>();
		new GameObject("RenderLoop").AddComponent<RenderLoop>();
	}

	/// <summary>00_Loading: PostLoader hands on to the level asked for; the kept objects stay.</summary>
	public static void Loading()
	{
		MainCamera();
		new GameObject("PostLoader").AddComponent<PostLoader>();
		new GameObject("DontDestroyOnLoad").AddComponent<DontDestroyOnLoad>();
	}
}
