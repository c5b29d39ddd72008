/*
 * Runs the menu scenes through typing, taps and drags, and checks what the screen, the saved data,
 * PlayerPrefs and the log show afterwards. FirstProfile is the common start: it starts the game
 * and adds one named profile, after which the welcome is shown. Screen text is read as path and
 * text pairs from Harness.Screen and stored state through Harness.Saved, so a check sees what was
 * written as well as what is shown.
 */
using UnityEngine;
using Xunit;

/// <summary>Start and the main menu, through DialogWelcome and its windows.</summary>
public class MenuTests
{
	static void FirstProfile(string name)
	{
		Harness.Start();
		// The path names the add dialog's button, since the select dialog also has a ButtonAdd.
		Harness.Do("type " + name, "tap GUIAddProfile(Clone)/ButtonAdd");
	}

	[Fact]
	public void StartRunsSplashGreeSetUpAndLoadingOnToTheMainMenu()
	{
		// RunPlayer returns the whole output of one run, so a single string covers each step from
		// the splash to the main menu's name dialog.
		string run = Harness.RunPlayer("show");
		Assert.Contains("Loaded level Splash", run);
		Assert.Contains("[GREE] sent 0 properties from GamePreferences/", run);
		Assert.Contains("Loaded level 00_Loading", run);
		Assert.Contains("scene: 01_MainMenu", run);
		Assert.Contains(LocKit.Get("MUI_TEXT_NAME_DIALOG_TITLE"), run);
	}

	[Fact]
	public void FirstProfileIsCleanedSavedAndWelcomed()
	{
		// The name button reopens the keyboard, and the raised dialog reopens it again: the name stays.
		Harness.Start();
		// The typed name "  Ann!! Lee  Smith" comes back as "Ann Lee S": the leading spaces and
		// the two marks are gone, the double space is one, and only nine characters remain.
		Harness.Do("type   Ann!! Lee  Smith", "tap GUIAddProfile(Clone)/ButtonName", "wait 1", "tap GUIAddProfile(Clone)/ButtonAdd");
		Assert.Contains("textWelcome: Welcome, Ann Lee S", Harness.Screen());
		Assert.Equal("Ann Lee S", Harness.Saved().GetProfile(0).strName);
	}

	[Fact]
	public void EmptyNameGetsTheNumberedUnknownNameAndADuplicateShowsTheBox()
	{
		Harness.Start();
		Harness.Do("tap GUIAddProfile(Clone)/ButtonAdd");
		// With no name typed, the profile takes the localised unknown name followed by the number
		// 1.
		Assert.Equal(LocKit.Get("MUI_TEXT_PROFILE_UNKNOWN") + " 1", CProfileManager.Instance().CurrentProfile().strName);
		// Typing the first profile's own name again makes a duplicate, which shows the message box
		// and adds nothing.
		Harness.Do("tap ButtonChangeProfile", "tap GUISelectProfile(Clone)/ButtonAdd", "type " + CProfileManager.Instance().CurrentProfile().strName, "tap GUIAddProfile(Clone)/ButtonAdd");
		Assert.Contains(LocKit.Get("MUI_TEXTS_DIALOG_BODY_PROFILE_IS_ALREADY_HAVE"), Harness.Screen());
		Assert.Equal(1, CProfileManager.Instance().GetProfilesCount());
	}

	[Fact]
	public void AddAndSelectProfiles()
	{
		FirstProfile("Ann");
		Harness.Do("tap ButtonChangeProfile", "tap GUISelectProfile(Clone)/ButtonAdd", "type Bob", "tap GUIAddProfile(Clone)/ButtonAdd");
		Assert.Contains("Checkbox1/Title: Bob", Harness.Screen());
		Assert.Equal("Bob", Harness.Saved().CurrentProfile().strName);
		Harness.Do("tap Checkbox1", "tap GUISelectProfile(Clone)/ButtonOk");
		Assert.Contains("textWelcome: Welcome, Bob", Harness.Screen());
		Assert.Equal(2, Harness.Saved().GetProfilesCount());
	}

	[Fact]
	public void DeleteAProfileAfterTheConfirmationAndNeverTheLastOne()
	{
		FirstProfile("Ann");
		Harness.Do("tap ButtonChangeProfile", "tap GUISelectProfile(Clone)/ButtonRemove");
		// With a single profile, Remove asks nothing, since the last profile is never deleted.
		Assert.DoesNotContain(LocKit.Get("MUI_TEXTS_DIALOG_DELETE_PROFILE_BODY"), Harness.Screen());
		// Checkbox1 holds the second profile, which is selected before Remove.
		Harness.Do("tap GUISelectProfile(Clone)/ButtonAdd", "type Bob", "tap GUIAddProfile(Clone)/ButtonAdd", "tap Checkbox1", "tap ButtonRemove");
		Assert.Contains(LocKit.Get("MUI_TEXTS_DIALOG_DELETE_PROFILE_BODY"), Harness.Screen());
		Harness.Do("tap GUIWindowMessageBox(Clone)/ButtonOk");
		Assert.DoesNotContain("Bob", Harness.Screen());
		Assert.Equal(1, Harness.Saved().GetProfilesCount());
		Harness.Do("tap GUISelectProfile(Clone)/ButtonOk");
		Assert.Contains("textWelcome: Welcome, Ann", Harness.Screen());
	}

	[Fact]
	public void OptionsSlidersSetTheVolumesAndPlayerPrefs()
	{
		FirstProfile("Ann");
		// The thumb is dragged onto the slider's own centre, which sets half volume.
		Harness.Do("tap ButtonOptions", "drag MusicVolume/Thumb MusicVolume", "tap ButtonClose", "wait 1");
		Assert.Equal(0.5f, SoundManager.Instance().GetMusicVolume(), 2);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", 0f), 2);
		// The menu music plays at the setting itself.
		Assert.Equal(0.5f, System.Array.Find(SoundManager.Instance().GetComponentsInChildren<AudioSource>(), s => s.loop).volume, 2);
		// The closed window's slider takes no drag.
		Harness.Do("drag MusicVolume TextMusicVolume");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", 0f), 2);
	}

	[Fact]
	public void CreditsScrollUpTheScreen()
	{
		FirstProfile("Ann");
		Harness.Do("tap ButtonCredits", "wait 2");
		// After two seconds of scrolling, the second credits line, index 1, is on the screen.
		Assert.Contains(LocKit.Instance().Get("MUI_TEXTS_CREDITS", 1), Harness.Screen());
	}

	[Fact]
	public void QuitAsksFirstThenQuits()
	{
		FirstProfile("Ann");
		Harness.Do("tap ButtonQuit");
		// The first tap only opens the confirmation; Engine.quit turns true only after its Ok.
		Assert.False(Engine.quit);
		Harness.Do("tap GUIWindowMessageBox(Clone)/ButtonOk");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PlayLogsStartGameAndOpenFeintOpensTheDashboard()
	{
		FirstProfile("Ann");
		// One run holds both the dashboard call and the timed start_game event that MapTests sees
		// ended when the map is left.
		Harness.Do("tap ButtonOpenFeint", "tap ButtonPlay");
		string log = Harness.Log.ToString();
		Assert.Contains("LaunchDashboard", log);
		Assert.Matches(@"\[Flurry\] logEvent \S+start_game timed=True", log);
	}
}
