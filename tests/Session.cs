using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A new run of the example for each test: the start screen loaded through the example's own
/// scenes, what the game prints captured, and the text screen read back.
/// </summary>
public abstract class Session : IDisposable
{
	readonly StringWriter printed = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected Session ()
	{
		Console.SetOut (printed);
		Control.isNew = false;
		UnityEngine.Screen.width = 640;
		UnityEngine.Screen.height = 960;
		Scenes.Boot ();
	}

	public void Dispose () { Console.SetOut (console); }

	protected static string Name (string hidden) { return EncryptManager.getInstance ().decode (hidden); }

	/// <summary>What the game printed since the last call.</summary>
	protected string Printed ()
	{
		string text = printed.ToString ();
		printed.GetStringBuilder ().Clear ();
		return text;
	}

	protected static string[] Screen () { return Engine.Draw (); }

	protected static Manager Game () { return Manager.Instance (); }

	/// <summary>From the start screen into a game, with the first piece set and the move buttons ready.</summary>
	protected static void StartGame (int piece)
	{
		Assert.True (Taps.Tap ('s'));
		Taps.Wait (0.25f);
		SetPiece (piece);
	}

	/// <summary>Chooses the falling piece; one row down draws it in its new shape.</summary>
	protected static void SetPiece (int piece)
	{
		Game ().curObjectId = piece;
		Assert.True (Taps.Tap ('v'));
	}

	/// <summary>The board's blocks as (row, column), row 1 the bottom, column 1 the left.</summary>
	protected static List<(int row, int column)> Blocks (int fromRow = 1)
	{
		string[] screen = Screen ();
		return (from row in Enumerable.Range (fromRow, 21 - fromRow) from column in Enumerable.Range (1, 10)
			where char.IsLetter (screen [22 - row] [column]) select (row, column)).ToList ();
	}

	protected static void Move (char button, int times)
	{
		for (int i = 0; i < times; i++)
			Assert.True (Taps.Tap (button));
	}

	/// <summary>Drops the piece to a lock, then sets the next one.</summary>
	protected static void Drop (int nextPiece)
	{
		Assert.True (Taps.Tap ('v', 25));
		SetPiece (nextPiece);
	}

	/// <summary>Horizontal I pieces in columns 1 to 8, an O in 9 and 10: one full row.</summary>
	protected static void ClearOneRow ()
	{
		StartGame (2);
		Move ('<', 5);
		Drop (2);
		Move ('<', 1);
		Drop (11);
		Move ('>', 3);
		Assert.True (Taps.Tap ('v', 25));
	}

	protected static int Number (int screenRow) { return int.Parse (Screen () [screenRow].Substring (11).Trim ()); }
	protected static int Score () { return Number (2); }
	protected static int Best () { return Number (4); }
}
