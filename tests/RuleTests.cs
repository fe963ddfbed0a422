/*
 * Checks the edges of the game's rules through the same Taps input and Session helpers: walls and
 * blocks that stop side moves, rotation next to the wall, two rows cleared at once, and the down
 * key held across a lock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, where a fault could hide.</summary>
public class RuleTests : Session
{
	[Fact]
	public void WallsAndBlocksStopSideMoves ()
	{
		StartGame (11);
		// Sixty held frames are more than enough to reach the wall, so the piece stops at column
		// 1, and at column 10 on the right.
		Taps.Tap ('<', 60);
		Assert.Equal (1, Blocks ().Min (b => b.column));
		Taps.Tap ('>', 60);
		Assert.Equal (10, Blocks ().Max (b => b.column));

		Move ('<', 5);
		Drop (11);
		Taps.Tap ('v', 17);
		Taps.Tap ('<');
		Assert.Equal (new[] { (1, 4), (1, 5), (1, 6), (1, 7), (2, 4), (2, 5), (2, 6), (2, 7) }, Blocks ().OrderBy (b => b).ToArray ());
	}

	[Fact]
	public void RotationAgainstTheRightWallShiftsThePieceLeft ()
	{
		StartGame (1);
		Taps.Tap ('>', 40);
		Taps.Tap ('^');
		Assert.Equal (2, Game ().curObjectId);
		Assert.Equal (new[] { 7, 8, 9, 10 }, Blocks ().Select (b => b.column).OrderBy (c => c).ToArray ());
	}

	[Fact]
	public void TwoRowsClearedAtOnceScoreFour ()
	{
		StartGame (11);
		Move ('<', 5);
		// column runs 3, 5, 7, 9, and each new piece is moved |column - 6| steps, to the left
		// while column is below 6.
		for (int column = 3; column <= 9; column += 2) {
			Drop (11);
			Move (column < 6 ? '<' : '>', System.Math.Abs (column - 6));
		}
		Taps.Tap ('v', 25);
		Assert.Equal (4, Score ());
		Assert.Contains (Screen (), row => row.Contains ("+4"));
		Assert.DoesNotContain (Blocks (), b => b.row <= 2);
	}

	[Fact]
	public void DownHeldAcrossALockLeavesTheNewPieceUntilReleased ()
	{
		StartGame (11);
		Taps.Tap ('v', 30);
		Assert.Equal (20, Blocks (3).Max (b => b.row));
		Taps.Tap ('v');
		Assert.Equal (19, Blocks (3).Max (b => b.row));
	}

	[Fact]
	public void TapOnAHiddenButtonDoesNothing ()
	{
		StartGame (11);
		GameObject left = GameObject.Find (Name ("NiA0Fw=="));
		left.GetComponent<Renderer> ().enabled = false;
		Taps.Press (left.transform.position, 1);
		Assert.Equal (6, Blocks ().Min (b => b.column));
	}
}
