using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial (episode 0 chapter 0), a trophy won in play and the bar's debug keys, each from
/// the bar of a new profile.
/// </summary>
public class TutorialTests
{
	/// <summary>The opening: the player's lines, the note, the cat flying in and its lines, the first customer.</summary>
	static void Opening()
	{
		Harness.Do("wait 2.5", "tap NullClicker", "wait 1", "tap NullClicker", "wait 2", "tap NoteAtDesk", "wait 0.5",
			"tap NoteOnScreen", "wait 0.5", "tap CatFigure", "wait 3", "tap NullClicker", "wait 1", "tap NullClicker", "wait 10");
	}

	static void CatSays(int line)
	{
		Assert.Contains(LocKit.Instance().Get("TEXTS_TUTORIAL1", line).Substring(0, 12), Harness.Screen().Replace(" / ", " "));
	}

	// The cat leads each step, the bar takes only that step's area, the fixed order is served,
	// and the tutorial ends with its trophy while the chapter goes on.
	[Fact]
	public void TheTutorialPlayedThroughTheBarWinsItsTrophy()
	{
		SProfile profile = Harness.StartBar(0);
		Opening();
		CatSays(0);
		Harness.Do("tap NullClicker", "wait 1");
		CatSays(1);
		Harness.Do("tap Base0");
		CatSays(1);
		Harness.Do("tap Bottle0");
		CatSays(2);
		Harness.Do("tap Base0", "tap Oven0");
		CatSays(4);
		Harness.Do("wait 2.5", "drag Spice1 Oven0");
		CatSays(6);
		Harness.Do("wait 2.5", "drag Decoration0 Oven0");
		CatSays(9);
		COrder order = LevelController.Instance().GetDeskSlots()[0].customer.GetCustomerOrder();
		Assert.Equal(EPotionBase.RED, order.potionBase);
		Assert.Equal(ESpice_Roots.ROOTS_1, order.potionSpice4);
		Assert.Equal(EDecoration.LILY, order.potionDecoration);
		Assert.Equal(EAmulet.GARLIC, order.potionAmulet);
		Harness.Do("drag Oven0 Desk0", "wait 5.5");
		CatSays(11);
		Harness.Do("drag Amulet0 Desk0", "wait 3", "tap Desk0");
		CatSays(14);
		Assert.DoesNotContain(ETrophyType.ETT_Tutorial, profile.trophyController.unlockedTrophies);
		Harness.Do("wait 6");
		Assert.False(LevelController.Instance().IsTutorial());
		Assert.Contains(ETrophyType.ETT_Tutorial, profile.trophyController.unlockedTrophies);
		Assert.Contains("The bar is / open!", Harness.Screen());
		Assert.Equal("03_Location", Application.loadedLevelName);
	}

	// Skip ends the tutorial at once, without the trophy.
	[Fact]
	public void SkipEndsTheTutorialWithNoTrophy()
	{
		SProfile profile = Harness.StartBar(0);
		Opening();
		Harness.Do("tap ButtonSkip", "wait 0.5");
		Assert.False(LevelController.Instance().IsTutorial());
		Assert.DoesNotContain(ETrophyType.ETT_Tutorial, profile.trophyController.unlockedTrophies);
		Assert.DoesNotContain("Skip", Harness.Screen());
		Assert.DoesNotMatch("UnlockAchievement", Harness.Log.ToString());
	}

	// A chapter ended with no customer served wins the secret trophy: kept, saved, sent once.
	[Fact]
	public void AChapterEndedWithNoCustomerServedWinsTheSecretTrophy()
	{
		SProfile profile = Harness.StartBar(1);
		Harness.Do("key O", "wait 60");
		Assert.Equal("02_Map", Application.loadedLevelName);
		Assert.Contains(ETrophyType.ETT_Secret, profile.trophyController.unlockedTrophies);
		SProfile saved = Harness.Saved().CurrentProfile();
		Assert.Contains(ETrophyType.ETT_Secret, saved.trophyController.unlockedTrophies);
		Assert.Equal(2, saved.currentChapter);
		Assert.Single(Regex.Matches(Harness.Log.ToString(), "UnlockAchievement"));
	}

	// Debug keys: A next episode, Q next chapter (skipping 3), X saves, Z reloads the bar, I ends the
	// chapter lost (the restart box).
	[Fact]
	public void TheDebugKeysMoveSaveReloadAndEndTheChapter()
	{
		Harness.StartBar(2);
		Harness.Do("key A", "key Q", "key X");
		SProfile saved = Harness.Saved().CurrentProfile();
		Assert.Equal(1, saved.currentLevel);
		Assert.Equal(4, saved.currentChapter);
		LevelController before = LevelController.Instance();
		Harness.Do("key Z", "wait 1");
		Assert.NotSame(before, LevelController.Instance());
		Harness.Do("key I", "wait 60");
		Assert.Contains(LocKit.Instance().Get("MUI_TEXTS_DIALOG_LOST_RESTART", 0).Substring(0, 10), Harness.Screen());
	}
}
