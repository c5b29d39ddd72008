/*
 * Drives the game's scenes through Harness and Player and checks what the map shows and loads for
 * a given episode and chapter. StartMap is the usual entry: it writes a profile, saves it and
 * starts the map, so each test begins from known progress. Requested and Shown then read the run's
 * log and the map's photo controllers. Static fields such as minigameToSpawn, hobType or
 * chapterCurrentDone are set before a tap, so a later assert can tell whether the game itself
 * changed them.
 */
using UnityEngine;
using Xunit;

/// <summary>The intro, the map and the hidden-object scene.</summary>
public class MapTests
{
	/// <summary>A profile at that episode and chapter, past its intro, and the game started on the map.</summary>
	static SProfile StartMap(int level, int chapter)
	{
		SProfile profile = Harness.NewProfile();
		profile.currentLevel = level;
		profile.currentChapter = chapter;
		profile.introPlayed = true;
		// Saved before Player.Start, so the map scene started next begins from this progress
		// rather than from a new profile's.
		CProfileManager.Instance().Save();
		Player.Start("02_Map");
		Assert.Equal("02_Map", Application.loadedLevelName);
		return profile;
	}

	/// <summary>The level was loaded.</summary>
	static bool Requested(string level)
	{
		// Searches the whole log, so a level loaded earlier in the same test also counts.
		return Harness.Log.ToString().Contains("Loaded level " + level);
	}

	/// <summary>Whether that part of an episode's photo is shown (a star by its chapter, or the photo's child of that name).</summary>
	static bool Shown(int level, int star)
	{
		// stars is indexed by chapter: at chapter 2, star 1 is shown and star 2 is not yet.
		return MapController.Instance().listOfPhotoControllers[level].stars[star].gameObject.active;
	}

	static bool Shown(int level, string part)
	{
		return MapController.Instance().listOfPhotoControllers[level].transform.FindChild(part).gameObject.active;
	}

	[Fact]
	public void NewProfilePlaysTheIntroOnceThenGoesStraightToTheMap()
	{
		Harness.Start("01_MainMenu");
		Harness.Do("type Ann", "tap ButtonAdd", "tap ButtonPlay");
		Assert.Equal("07_Intro", Application.loadedLevelName);
		Harness.Do("wait 1.5");
		Assert.Contains("IntroDialog/DialogBox(Clone)/Text: " + LocKit.Get("INTRO_TEXT").Substring(0, 20), Harness.Screen());

		for (int i = 0; i < LocKit.Instance().GetGroupLength("INTRO_TEXT"); i++)
			Harness.Do("tap NullClicker");
		Harness.Do("wait 1");
		Assert.Equal("02_Map", Application.loadedLevelName);
		Assert.True(Harness.Saved().CurrentProfile().introPlayed);

		Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		Assert.Equal("02_Map", Application.loadedLevelName);
		// Only the log after the last load of the main menu is searched, so the intro loaded by
		// the first Play does not count.
		Assert.DoesNotContain("07_Intro", Harness.Log.ToString().Substring(Harness.Log.ToString().LastIndexOf("Loaded level 01_MainMenu")));
	}

	[Fact]
	public void TheMapShowsTheProgressAndItsButtonsLeadOn()
	{
		// Episode 1, chapter 2: episode 0 is finished, so its photo is in colour with its last
		// star, star 7; episode 1 has the stars before chapter 2; episode 2 is still grey.
		StartMap(1, 2);
		Assert.True(Shown(0, "PhotoColor"));
		Assert.True(Shown(0, 7));
		Assert.True(Shown(1, "PhotoColor"));
		Assert.True(Shown(1, 1));
		Assert.False(Shown(1, 2));
		Assert.False(Shown(2, "PhotoColor"));
		Assert.True(Shown(2, "PhotoGray"));
		Assert.False(Shown(2, "Spirala"));

		Harness.Do("tap ButtonShop");
		Assert.True(Requested("04_Shop"));

		// Starts the map again, since the tap above loaded the shop.
		StartMap(1, 2);
		Harness.Do("tap ButtonMenu");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		// Leaving for the main menu ends the timed event that Play in the main menu starts.
		Assert.Matches(@"\[Flurry\] endTimedEvent \S+\.start_game", Harness.Log.ToString());
	}

	[Theory]
	[InlineData(0, 0, "03_Location", 3)]
	[InlineData(3, 8, "06_minigame_puzzle", 1)]
	public void PlayLoadsTheLocationOrThePuzzleByChapter(int level, int chapter, string scene, int puzzle)
	{
		StartMap(level, chapter);
		// The preset 3 lets the last assert tell what Play wrote: the location case keeps 3, the
		// puzzle case sets 1.
		PuzzleMinigame.minigameToSpawn = 3;
		Harness.Do("tap ButtonPlay");
		Assert.True(Requested(scene));
		Assert.Equal(puzzle, PuzzleMinigame.minigameToSpawn);
	}

	[Theory]
	[InlineData(2, 3, HOBController.EHOBType.EHOB_2)]
	[InlineData(4, 8, HOBController.EHOBType.EHOB_DAY_OF_POWER)]
	public void TheHiddenObjectSceneOpensForItsEpisodeAndBoils(int level, int chapter, HOBController.EHOBType type)
	{
		StartMap(level, chapter);
		// Reset first, so the assert shows that Play chose the type from episode and chapter, as
		// EHOB_2 for episode 2, chapter 3.
		HOBController.hobType = HOBController.EHOBType.EHOB_0;
		Harness.Do("tap ButtonPlay");
		Assert.Equal("05_minigame_hob", Application.loadedLevelName);
		Assert.Equal(type, HOBController.hobType);
		Assert.False(Requested("06_minigame_puzzle"));

		Renderer steam = Harness.Find<HOBBoiling>("Boiling").renderer;
		// After 0.3 s the steam has scrolled its texture, so the vertical offset is no longer
		// zero.
		Harness.Do("wait 0.3");
		Assert.NotEqual(0f, steam.material.GetTextureOffset("_MainTex").y);
	}

	[Fact]
	public void EachStarWonFliesToItsPlaceAndCountsTheRateCounterDown()
	{
		// Chapter 0 of episode 1: the star won is the last one of episode 0.
		LevelController.chapterCurrentDone = true;
		StartMap(1, 0);
		// The map takes the flag on start and clears it, so each star is counted once.
		Assert.False(LevelController.chapterCurrentDone);
		Assert.Equal(2, DalvetraListener.Instance().GetRateCounter());
		Transform target = MapController.Instance().listOfPhotoControllers[0].stars[7];
		Assert.False(target.gameObject.active);
		Harness.Do("wait 2.5");
		// After 2.5 s the flying star sits on star 7 of episode 0, which is still hidden, to three
		// decimals.
		Assert.Equal(target.position.x, Player.Find("FlyingStar").transform.position.x, 3);
		Assert.Equal(target.position.y, Player.Find("FlyingStar").transform.position.y, 3);
		Assert.Contains("[audio] play Audio/Sounds/NewLevel", Harness.Log.ToString());

		// The third star starts the count again; a visit without a star counts nothing.
		for (int i = 0; i < 2; i++)
		{
			LevelController.chapterCurrentDone = true;
			// Each round trip through the main menu restarts the map, which takes the star set
			// just before.
			Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		}
		Assert.Equal(3, DalvetraListener.Instance().GetRateCounter());
		Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		Assert.Equal(3, DalvetraListener.Instance().GetRateCounter());
	}
}
