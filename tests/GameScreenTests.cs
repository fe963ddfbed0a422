/*
 * Plays the game screen as a player would, with presses, held frames and waits through Taps, then
 * checks the text screen, the printed sound and ad lines, and the game's state through the Session
 * helpers. Every frame is 1/32 second, so a wait of S seconds is round(32 * S) frames, and the
 * falls and repeats checked below are counted in those frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8 to 22: the game screen through Manager and Control, and the parts under both screens.</summary>
public class GameScreenTests : Session
{
	[Fact]
	public void StartUpDrawsScoresPlaysTheStartSoundAndShowsBothPieces ()
	{
		Printed ();
		Assert.True (Taps.Tap ('s'));
		Assert.Contains ("sound: start", Printed ());
		Assert.Equal (0, Score ());
		Assert.Equal (0, Best ());
		Assert.Equal (20, Blocks ().Max (b => b.row));
		Assert.Contains (Screen ().Skip (6).Take (4), row => row.Substring (11).Any (char.IsLetter));
		// Wait(1) runs round(1 / (1/32)) = 32 frames, one second at the starting speed, so the
		// piece's highest row goes from 20 to 19.
		Taps.Wait (1);
		Assert.Equal (19, Blocks ().Max (b => b.row));
	}

	[Fact]
	public void PieceFallsEverySecondThenLocksAndTheNextComes ()
	{
		StartGame (11);
		Taps.Wait (1);
		Assert.Equal (18, Blocks ().Max (b => b.row));
		// Seventeen more seconds, 544 frames, take this piece down to the floor so that it locks,
		// and the next piece then shows at row 20.
		Taps.Wait (17);
		Assert.Contains ("sound: lock", Printed ());
		Assert.Equal (new[] { (1, 6), (1, 7), (2, 6), (2, 7) }, Blocks (1).Where (b => b.row <= 2).OrderBy (b => b).ToArray ());
		Assert.Equal (20, Blocks ().Max (b => b.row));
	}

	[Fact]
	public void LeftAndRightMoveOneColumnAndRepeatWhileHeld ()
	{
		StartGame (11);
		Taps.Tap ('<');
		Assert.Equal (5, Blocks ().Min (b => b.column));
		// Eight held frames move the piece two columns, from 5 to 7: one on the press and one more
		// from the repeat while held.
		Taps.Tap ('>', 8);
		Assert.Equal (7, Blocks ().Min (b => b.column));
	}

	[Fact]
	public void RotateTurnsThePieceToItsNextOrientation ()
	{
		StartGame (1);
		Assert.True (Taps.Tap ('^'));
		Assert.Equal (2, Game ().curObjectId);
		Assert.Single (Blocks ().Select (b => b.row).Distinct ());

		Taps.Tap ('v', 18);
		Taps.Tap ('^');
		Assert.Equal (2, Game ().curObjectId);
		Assert.Equal (new[] { (1, 6), (1, 7), (1, 8), (1, 9) }, Blocks ().OrderBy (b => b).ToArray ());
	}

	[Fact]
	public void DownDropsARowEachFrameWhileHeld ()
	{
		StartGame (11);
		int top = Blocks ().Max (b => b.row);
		// Each of the five held frames drops one row, so the top ends exactly five rows lower.
		Taps.Tap ('v', 5);
		Assert.Equal (top - 5, Blocks ().Max (b => b.row));
	}

	[Fact]
	public void FullRowIsClearedScoredAndItsBonusFloatsAway ()
	{
		ClearOneRow ();
		Assert.Contains ("sound: clear", Printed ());
		Assert.Equal (1, Score ());
		Assert.Equal (new[] { (1, 9), (1, 10) }, Blocks ().Where (b => b.row <= 2).OrderBy (b => b).ToArray ());
		Assert.Equal (5, Engine.scene.Count (g => g.name == "partical(Clone)"));
		Assert.Contains (Screen (), row => row.Contains ("+1"));
		Taps.Wait (2.5f);
		Assert.DoesNotContain (Screen (), row => row.Contains ('+'));
	}

	[Fact]
	public void ClearedRowRaisesTheLevelAndTheFallSpeedsUpFromTheNextStep ()
	{
		ClearOneRow ();
		// After the level rise a step takes 0.9 seconds, and Wait(0.9) runs round(28.8) = 29
		// frames, which is one step.
		Assert.Equal (0.9f, Game ().speed, 3);
		Taps.Tap ('v');
		int top = Blocks (3).Max (b => b.row);
		Taps.Wait (0.9f);
		Assert.Equal (top - 1, Blocks (3).Max (b => b.row));
	}

	[Fact]
	public void BestScoreIsKeptAndDrawnInLaterGames ()
	{
		ClearOneRow ();
		Assert.Equal (1, Best ());
		Taps.Tap ('e');
		Taps.Tap ('s');
		Assert.Equal (0, Score ());
		Assert.Equal (1, Best ());
	}

	[Fact]
	public void PauseStopsTheFallAndResumeStartsIt ()
	{
		StartGame (11);
		Printed ();
		Assert.True (Taps.Tap ('p'));
		Assert.True (Game ().isPaused);
		GameObject pause = GameObject.Find (Name ("KiQnEBI9KCAhFhoH"));
		Assert.True (pause.GetComponent<Animator> ().GetBool (Name ("MzYCAgIRPyE=")));
		Assert.Equal ("resume", pause.GetComponent<SpriteRenderer> ().sprite.name);
		string printed = Printed ();
		Assert.Contains ("sound: pause", printed);
		Assert.Contains ("ad: show interstitial", printed);
		int top = Blocks ().Max (b => b.row);
		Taps.Wait (2);
		Assert.Equal (top, Blocks ().Max (b => b.row));

		Assert.True (Taps.Tap ('r'));
		Assert.False (Game ().isPaused);
		Assert.Equal ("pause", pause.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Contains ("sound: unpause", Printed ());
		Taps.Wait (1);
		Assert.Equal (top - 1, Blocks ().Max (b => b.row));
	}

	[Fact]
	public void ExitButtonShowsAnAdAndGoesBackToTheStartScreen ()
	{
		StartGame (11);
		Printed ();
		Assert.True (Taps.Tap ('e'));
		string printed = Printed ();
		Assert.Contains ("ad: show interstitial", printed);
		Assert.Contains ("ad: show banner", printed);
		Assert.NotNull (GameObject.Find (Name ("KTEzEQM=")));
	}

	[Fact]
	public void BlockedNewPieceEndsTheGameAndATapOnTheBoardStartsAnother ()
	{
		StartGame (11);
		// At most 30 drops of 25 frames each, so a game that never ends fails the next assert
		// instead of looping forever.
		for (int i = 0; i < 30 && !Game ().isEndGame; i++)
			Taps.Tap ('v', 25);
		Assert.True (Game ().isEndGame);
		Assert.Contains (Screen (), row => row.Contains ('#'));
		string printed = Printed ();
		Assert.Contains ("sound: game over", printed);
		Assert.Contains ("ad: show interstitial", printed);

		Assert.True (Taps.Tap ('.'));
		Assert.False (Game ().isEndGame);
		Assert.DoesNotContain (Screen (), row => row.Contains ('#'));
		Assert.Equal (20, Blocks ().Max (b => b.row));
	}

	[Fact]
	public void BackKeyGoesBackToTheStartScreen ()
	{
		StartGame (11);
		Taps.Escape ();
		Assert.NotNull (GameObject.Find (Name ("KTEzEQM=")));
	}

	[Fact]
	public void ScaleStretchesObjectsAndPrefabsToTheScreensAspect ()
	{
		// At 720 x 1280 the aspect is 0.5625 against 0.6667 for 640 x 960, a ratio of 0.84375.
		// Boot runs again so the scene is built at this size, and the start button's x of -3.2 +
		// 0.36 * 9 = 0.04 scales to 0.04 * 0.84375.
		UnityEngine.Screen.width = 720;
		UnityEngine.Screen.height = 1280;
		Scenes.Boot ();
		Transform start = GameObject.Find (Name ("KTEzEQM=")).transform;
		Assert.Equal (0.84375f, start.localScale.x, 4);
		Assert.Equal (0.04f * 0.84375f, start.position.x, 3);
		Assert.True (Taps.Tap ('s'));
		// 0.1 second is round(3.2) = 3 frames, enough for the first block clone to be spawned.
		Taps.Wait (0.1f);
		GameObject block = Engine.scene.First (g => g.name == "block(Clone)");
		Assert.Equal (0.84375f, block.transform.localScale.x, 4);
	}

	[Fact]
	public void EncryptManagerDecodesWhatItEncodesAndRefusesTextThatIsNotBase64 ()
	{
		EncryptManager codec = EncryptManager.getInstance ();
		Assert.Equal ("a falling block", codec.decode (codec.encode ("a falling block")));
		Assert.Throws<System.FormatException> (() => codec.decode ("not base64!"));
	}

	[Fact]
	public void NoGameSoundPlaysWhileTheSettingIsOff ()
	{
		// 'a' is the glyph of the "audio on" sprite, so this taps the start screen's sound button
		// before the game begins.
		Taps.Tap ('a');
		Printed ();
		StartGame (1);
		Taps.Tap ('<');
		Taps.Tap ('^');
		Taps.Tap ('v', 25);
		Taps.Wait (1);
		Assert.DoesNotContain ("sound: ", Printed ());
	}
}
