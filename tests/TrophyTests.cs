/*
 * Checks that winning a trophy twice keeps one entry, saves it with the profile and logs one
 * unlock, and that episode trophies ignore counts made before NewEpisode.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The trophy rules: kept per profile, saved, and sent to OpenFeint once.</summary>
public class TrophyTests
{
	static TrophyController NewProfile()
	{
		Harness.NewProfile();
		return TrophyController.Instance();
	}

	[Fact]
	public void ATrophyIsWonOnceSavedAndSentOnce()
	{
		TrophyController trophies = NewProfile();
		trophies.TrophyObtained(ETrophyType.ETT_Tutorial);
		trophies.TrophyObtained(ETrophyType.ETT_Tutorial);
		Assert.Single(trophies.unlockedTrophies);
		// Counting matches in the whole log proves the second TrophyObtained call sent nothing.
		Assert.Single(Regex.Matches(Harness.Log.ToString(), "UnlockAchievement 1628232"));
		Assert.Contains(ETrophyType.ETT_Tutorial, Harness.Saved().CurrentProfile().trophyController.unlockedTrophies);
	}

	[Fact]
	public void EachEpisodeIsJudgedOnItsOwnCounts()
	{
		TrophyController trophies = NewProfile();
		trophies.sinkCounter = 2;
		trophies.endedChaptersWithExpert = 2;
		// The counts of 2 set earlier must not carry into this episode, so EndEpisode judges only
		// the single increments made after it.
		trophies.NewEpisode();
		trophies.sinkCounter++;
		trophies.endedChaptersWithExpert++;
		trophies.EndEpisode();
		Assert.Contains(ETrophyType.ETT_NoSink, trophies.unlockedTrophies);
		Assert.Contains(ETrophyType.ETT_ExpretLevel, trophies.unlockedTrophies);
	}
}
