using UnityEngine;

/// <summary>
/// Moves the game between scenes through 00_Loading. SafeLoad remembers the level asked for and
/// loads 00_Loading, whose PostLoader calls PostLoad every frame; PostLoad then loads the level
/// once. The first pass (the splash loads 00_Loading itself, nothing asked yet) goes on to
/// 01_MainMenu. The new scene calls SafeHide when it is ready, which ends the loading state.
/// </summary>
public static class Loading
{
	public static bool isGameplayCounterStarted = false;
	public static bool isOldGameplayCounterStarted = false;

	// The game starts in the loading state, on its way to the main menu.
	private static bool isLoading = true;
	// PostLoad has already asked for the pending level of this load.
	private static bool isLevelRequested = false;
	// The pending level: by name, or by build index when the name is null.
	private static string pendingLevelName = "01_MainMenu";
	private static int pendingLevelIndex = -1;

	public static void SafeLoad(string levelName)
	{
		pendingLevelName = levelName;
		pendingLevelIndex = -1;
		LoadLoadingScene();
	}

	public static void SafeLoad(int levelIndex)
	{
		pendingLevelName = null;
		pendingLevelIndex = levelIndex;
		LoadLoadingScene();
	}

	public static void SafeHide()
	{
		isLoading = false;
	}

	public static void PostLoad()
	{
		if (!isLoading || isLevelRequested)
		{
			return;
		}
		isLevelRequested = true;
		if (pendingLevelName != null)
		{
			Application.LoadLevel(pendingLevelName);
		}
		else
		{
			Application.LoadLevel(pendingLevelIndex);
		}
	}

	private static void LoadLoadingScene()
	{
		isLoading = true;
		isLevelRequested = false;
		Application.LoadLevel("00_Loading");
	}
}
