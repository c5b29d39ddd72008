/*
 * Opens the puzzle scene for a fresh profile and plays it with Harness drags, or with raw touches
 * fed frame by frame through Input.SetTouches. Every test calls StartPuzzle and then
 * SkipStartDialog before touching a piece, since the puzzle appears only after the start dialog.
 * Positions are compared by AssertAt in x and y only, within 0.05.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The puzzle minigame (06_minigame_puzzle, chapter 8): the first puzzle (Gates01, 2x2 pieces),
/// for a profile in chapter 8 of episode 0, as the map opens it.
/// </summary>
public class PuzzleTests
{
	static void StartPuzzle()
	{
		Harness.NewProfile().currentChapter = 8;
		CProfileManager.Instance().Save();
		// Set before Player.Start, as the map's Play does before it loads this scene.
		PuzzleMinigame.minigameToSpawn = 0;
		Player.Start("06_minigame_puzzle");
		Harness.Do("wait 1");
	}

	/// <summary>Taps through the three lines of the first puzzle's start dialog; the puzzle then appears.</summary>
	static void SkipStartDialog()
	{
		Harness.Do("tap NullClicker", "tap NullClicker", "tap NullClicker", "wait 1");
	}

	static void Place(int piece, int target)
	{
		// The one-second wait lets a snap or a return finish before a position is read.
		Harness.Do("drag PuzzleElement_Piece_" + piece + " PuzzleTarget_Target_" + target, "wait 1");
	}

	/// <summary>One frame with these touches.</summary>
	static void Touch(params Touch[] touches)
	{
		Input.SetTouches(touches);
		// One frame per call, so a sequence of calls gives each touch phase its own update.
		Player.Frames(1);
	}

	static Vector2 At(string name) { return Player.ScreenPoint(Player.Find(name)); }

	static Vector3 Piece(int n) { return Harness.Find<Transform>("PuzzleElement_Piece_" + n).position; }

	static Vector3 Target(int n) { return Harness.Find<Transform>("PuzzleTarget_Target_" + n).position; }

	static void AssertAt(Vector3 expected, Vector3 actual)
	{
		// z is not compared, so a piece in front of its target still counts as there.
		Assert.True(Mathf.Abs(expected.x - actual.x) < 0.05f && Mathf.Abs(expected.y - actual.y) < 0.05f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void PlacingEveryPieceOpensTheGateSavesTheNextEpisodeAndGoesToTheMap()
	{
		StartPuzzle();
		Assert.Contains("DialogStart/DialogBox(Clone)/Text: The gate to the next episode is sealed.", Harness.Screen());
		SkipStartDialog();
		for (int i = 1; i <= 4; i++)
			Place(i, i);
		// Pieces 1 to 4 on targets 1 to 4 solve the puzzle; six seconds later the end dialog is
		// up.
		Harness.Do("wait 6");

		Assert.Contains("DialogEnd/DialogBox(Clone)/Text", Harness.Screen());
		SProfile saved = Harness.Saved().CurrentProfile();
		// Finishing chapter 8 of episode 0 saves episode 1, chapter 0, before the map is loaded.
		Assert.Equal(1, saved.currentLevel);
		Assert.Equal(0, saved.currentChapter);
		Assert.DoesNotContain("02_Map", Harness.Log.ToString());
		Harness.Do("tap NullClicker", "wait 1");
		Assert.Contains("02_Map", Harness.Log.ToString());
	}

	[Fact]
	public void APieceSnapsOnlyToItsOwnTargetAndThenStaysThere()
	{
		StartPuzzle();
		SkipStartDialog();
		Vector3 start = Piece(1);

		// Target 2 is not piece 1's, so the piece goes back to its start; once on target 1, a
		// later drag to target 2 leaves it there.
		Place(1, 2);
		AssertAt(start, Piece(1));
		Place(1, 1);
		AssertAt(Target(1), Piece(1));
		Place(1, 2);
		AssertAt(Target(1), Piece(1));
	}

	[Fact]
	public void APieceLetGoOffTheScreenGoesBackToItsPlace()
	{
		StartPuzzle();
		SkipStartDialog();
		Vector3 start = Piece(1);
		// Forty pixels past the top edge of the screen.
		Vector2 above = new Vector2(512, Screen.height + 40);

		Touch(new Touch(0, At("PuzzleElement_Piece_1"), TouchPhase.Began));
		Touch(new Touch(0, new Vector2(512, 384), TouchPhase.Moved));
		Touch(new Touch(0, above, TouchPhase.Moved));
		Touch(new Touch(0, above, TouchPhase.Ended));
		Harness.Do("wait 1");
		AssertAt(start, Piece(1));
	}

	[Fact]
	public void APlacedPieceStaysWhenASecondFingerOnItLetsGo()
	{
		StartPuzzle();
		SkipStartDialog();
		Vector2 from = At("PuzzleElement_Piece_1"), to = At("PuzzleTarget_Target_1");

		Touch(new Touch(0, from, TouchPhase.Began));
		Touch(new Touch(0, to, TouchPhase.Moved));
		// A second finger lands on the piece while the first still holds it; the first lifting
		// must not move it off its target.
		Touch(new Touch(0, to, TouchPhase.Stationary), new Touch(1, to, TouchPhase.Began));
		Touch(new Touch(0, to, TouchPhase.Ended), new Touch(1, to, TouchPhase.Stationary));
		Touch(new Touch(1, to, TouchPhase.Ended));
		Harness.Do("wait 1");
		AssertAt(Target(1), Piece(1));
	}

	[Fact]
	public void TheMenuPausesThePuzzleUntilResumed()
	{
		StartPuzzle();
		SkipStartDialog();
		Harness.Do("tap ButtonMenu");
		Assert.Contains("GUIWindowInGameMenu(Clone)/ButtonResume", Harness.Screen());
		Place(1, 1);
		// While the menu is open the drag moves nothing, so piece 1 is not at target 1's x.
		Assert.NotEqual(Target(1).x, Piece(1).x);

		Harness.Do("tap ButtonResume");
		Place(1, 1);
		AssertAt(Target(1), Piece(1));
	}
}
