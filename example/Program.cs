using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>Typed taps: the player's input, one command a line, turned into frames of Input.</summary>
public static class Taps
{
	/// <summary>Holds a touch at a world point for some frames, then releases it in one more frame.</summary>
	public static void Press (Vector3 point, int frames)
	{
		Input.mousePosition = new Vector3 (point.x * 100 + Screen.width / 2f, point.y * 100 + Screen.height / 2f);
		Input.touches = new Touch[] { new Touch { position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y) } };
		Input.held = true;
		for (int frame = 0; frame < frames; frame++) {
			Input.down = frame == 0;
			Engine.Frame ();
		}
		Input.held = Input.down = false;
		Input.up = true;
		Engine.Frame ();
		Input.up = false;
		Input.touches = new Touch[0];
	}

	/// <summary>Taps the button drawn with the glyph, if one is shown.</summary>
	public static bool Tap (char glyph, int frames = 1)
	{
		GameObject button = Engine.scene.FirstOrDefault (g => g.GetComponent<BoxCollider> () != null
			&& g.GetComponent<SpriteRenderer> ().enabled && g.GetComponent<SpriteRenderer> ().sprite.name [0] == glyph);
		bool shown = button != null;
		if (shown)
			Press (button.transform.position, frames);
		return shown;
	}

	public static void Wait (float seconds)
	{
		for (int frame = 0; frame < Math.Round (seconds / Time.deltaTime); frame++)
			Engine.Frame ();
	}

	/// <summary>The back key: one frame pressed, one released.</summary>
	public static void Escape ()
	{
		Input.escape = true;
		Engine.Frame ();
		Input.escape = false;
		Engine.Frame ();
	}

	/// <summary>`wait S`, `esc`, a glyph, or a glyph and a number of frames to hold it.</summary>
	public static bool Run (string command)
	{
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words [0] == "wait" && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			Wait (seconds);
			return true;
		}
		if (words.Length == 1 && words [0] == "esc") {
			Escape ();
			return true;
		}
		int frames = 1;
		return words.Length >= 1 && words [0].Length == 1 && (words.Length == 1 || words.Length == 2 && int.TryParse (words [1], out frames) && frames > 0)
			&& Tap (words [0] [0], frames);
	}
}

public static class Program
{
	public static void Main ()
	{
		Scenes.Boot ();
		Show ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			if (!Taps.Run (line))
				Console.WriteLine ("? no such command or button: " + line);
			Show ();
		}
	}

	static void Show ()
	{
		string border = "+" + new string ('-', Engine.columns) + "+";
		Console.WriteLine (border);
		foreach (string row in Engine.Draw ())
			Console.WriteLine ("|" + row + "|");
		Console.WriteLine (border);
	}
}
