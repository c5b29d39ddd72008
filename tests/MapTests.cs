using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The intro, the map and the hidden-object scene (J9, J10, J20, J23), and the bar's areas under a touch.</summary>
public class MapTests
{
	/// <summary>A profile at that episode and chapter, past its intro, and the game started on the map.</summary>
	static SProfile StartMap(int level, int chapter)
	{
		Harness.Fresh();
		CProfileManager.Instance().CreateProfileName("Ann");
		SProfile profile = CProfileManager.Instance().CurrentProfile();
		profile.currentLevel = level;
		profile.currentChapter = chapter;
		profile.introPlayed = true;
		CProfileManager.Instance().Save();
		Player.Start("02_Map");
		Assert.Equal("02_Map", Application.loadedLevelName);
		return profile;
	}

	/// <summary>The level was loaded.</summary>
	static bool Requested(string level)
	{
		return Harness.Log.ToString().Contains("Loaded level " + level);
	}

	/// <summary>Whether that part of an episode's photo is shown (a star by its chapter, or the photo's child of that name).</summary>
	static bool Shown(int level, int star)
	{
		return MapController.Instance().listOfPhotoControllers[level].stars[star].gameObject.active;
	}

	static bool Shown(int level, string part)
	{
		return MapController.Instance().listOfPhotoControllers[level].transform.FindChild(part).gameObject.active;
	}

	[Fact]
	public void J9_NewProfilePlaysTheIntroOnceThenGoesStraightToTheMap()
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
		Assert.True(CProfileManager.Load(CProfileManager.ConfigPath).CurrentProfile().introPlayed);

		Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		Assert.Equal("02_Map", Application.loadedLevelName);
		Assert.DoesNotContain("07_Intro", Harness.Log.ToString().Substring(Harness.Log.ToString().LastIndexOf("Loaded level 01_MainMenu")));
	}

	[Fact]
	public void J10_TheMapShowsTheProgressAndItsButtonsLeadOn()
	{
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

		StartMap(1, 2);
		Harness.Do("tap ButtonMenu");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		Assert.Contains("[Flurry] endTimedEvent dalvetra.potionbar.start_game", Harness.Log.ToString());
	}

	[Fact]
	public void J10_AFinishedEpisodeOpensTheSpiralOfTheNext()
	{
		StartMap(0, 8);
		Assert.True(Shown(0, 7));
		Assert.True(Shown(1, "Spirala"));
		Assert.False(Shown(1, "PhotoGray"));
	}

	[Theory]
	[InlineData(0, 0, "03_Location", 3)]
	[InlineData(3, 8, "06_minigame_puzzle", 1)]
	public void PlayLoadsTheLocationOrThePuzzleByChapter(int level, int chapter, string scene, int puzzle)
	{
		StartMap(level, chapter);
		PuzzleMinigame.minigameToSpawn = 3;
		Harness.Do("tap ButtonPlay");
		Assert.True(Requested(scene));
		Assert.Equal(puzzle, PuzzleMinigame.minigameToSpawn);
	}

	[Theory]
	[InlineData(2, 3, HOBController.EHOBType.EHOB_2)]
	[InlineData(4, 8, HOBController.EHOBType.EHOB_DAY_OF_POWER)]
	public void J20_TheHiddenObjectSceneOpensForItsEpisodeAndBoils(int level, int chapter, HOBController.EHOBType type)
	{
		StartMap(level, chapter);
		HOBController.hobType = HOBController.EHOBType.EHOB_0;
		Harness.Do("tap ButtonPlay");
		Assert.Equal("05_minigame_hob", Application.loadedLevelName);
		Assert.Equal(type, HOBController.hobType);
		Assert.False(Requested("06_minigame_puzzle"));

		Renderer steam = Harness.Find<HOBBoiling>("Boiling").renderer;
		Harness.Do("wait 0.3");
		Assert.NotEqual(0f, steam.material.GetTextureOffset("_MainTex").y);
	}

	[Fact]
	public void J23_EachStarWonFliesToItsPlaceAndCountsTheRateCounterDown()
	{
		// Chapter 0 of episode 1: the star won is the last one of episode 0.
		LevelController.chapterCurrentDone = true;
		StartMap(1, 0);
		Assert.False(LevelController.chapterCurrentDone);
		Assert.Equal(2, PlayerPrefs.GetInt("dalvetra.rate.count", 3));
		Transform target = MapController.Instance().listOfPhotoControllers[0].stars[7];
		Assert.False(target.gameObject.active);
		Harness.Do("wait 2.5");
		Assert.Equal(target.position.x, Player.Find("FlyingStar").transform.position.x, 3);
		Assert.Equal(target.position.y, Player.Find("FlyingStar").transform.position.y, 3);
		Assert.Contains("[audio] play Audio/Sounds/NewLevel", Harness.Log.ToString());

		// The third star starts the count again; a visit without a star counts nothing.
		for (int i = 0; i < 2; i++)
		{
			LevelController.chapterCurrentDone = true;
			Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		}
		Assert.Equal(3, PlayerPrefs.GetInt("dalvetra.rate.count", 0));
		Harness.Do("tap ButtonMenu", "tap ButtonPlay");
		Assert.Equal(3, PlayerPrefs.GetInt("dalvetra.rate.count", 0));
	}

	// ---------------- AreaButton: the pointer under a touch

	static AreaButton area;
	static int hits, ups, index;
	static AreaButtonPointer pointer, second;

	/// <summary>
	/// An area with three pointers in a row above its middle: Pointer0 (enabled), Pointer1
	/// (disabled for the first role, enabled for the second), Pointer2 (its collider on its child Item).
	/// </summary>
	static void AreaScene()
	{
		Scenes.MainCamera();
		GameObject go = Scenes.Node("Area", null, Vector3.zero);
		go.AddComponent<BoxCollider>().size = new Vector3(6f, 3f, 0.1f);
		for (int i = 0; i < 3; i++)
		{
			GameObject p = Scenes.Node("Pointer" + i, go.transform, new Vector3(-2f + 2f * i, 1f, -0.1f));
			AreaButtonPointer ap = p.AddComponent<AreaButtonPointer>();
			if (i == 1)
			{
				ap.isEnabled = false;
				ap.isEnabledSecond = true;
			}
			GameObject withCollider = i == 2 ? Scenes.Node("Item", p.transform, new Vector3(0f, 0f, -0.1f)) : p;
			withCollider.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.1f);
		}
		area = go.AddComponent<AreaButton>();
		area.OnButtonRaycastHit = delegate(ButtonShared b, Vector3 at)
		{
			hits++;
			pointer = area.GetVirtualButton();
			second = area.GetVirtualSecondButton();
			index = area.GetIndexOfCurrentButton();
		};
		area.OnButtonUpListener = delegate(ButtonShared b) { ups++; };
	}

	static bool areaRegistered;

	static void Tap(string name)
	{
		hits = ups = 0;
		index = -2;
		pointer = second = null;
		Vector2 at = Player.ScreenPoint(name);
		Input.SetTouches(new Touch(0, at, TouchPhase.Began));
		Player.Frames(1);
		Input.SetTouches(new Touch(0, at, TouchPhase.Ended));
		Player.Frames(1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AreaButtonFindsTheEnabledPointerUnderTheTouch()
	{
		if (!areaRegistered)
			Application.RegisterLevel("AreaTest", AreaScene);
		areaRegistered = true;
		Harness.Start("AreaTest");

		Tap("Pointer0");
		Assert.Equal(1, hits);
		Assert.Equal("Pointer0", pointer.name);
		Assert.Equal(0, index);
		Assert.Null(second);

		// A child's collider stands for its pointer.
		Tap("Pointer2/Item");
		Assert.Equal("Pointer2", pointer.name);
		Assert.Equal(2, index);

		// A disabled pointer is no virtual button (only the second one), and its index is -1.
		Tap("Pointer1");
		Assert.Equal(1, hits);
		Assert.Null(pointer);
		Assert.Equal(-1, index);
		Assert.Equal("Pointer1", second.name);

		// Over the area but no pointer: no hit reported, the touch still ends there.
		Tap("Area");
		Assert.Equal(0, hits);
		Assert.Equal(1, ups);

		// A disabled area ignores touches.
		area.isDisabled = true;
		Tap("Pointer0");
		Assert.Equal(0, hits);
		Assert.Equal(0, ups);
	}
}
