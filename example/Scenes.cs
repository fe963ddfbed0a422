using System.Linq;
using UnityEngine;

/// <summary>
/// Lays out in code the two scenes that the engine would load from scene files: each object that
/// the scripts look up by name, named through EncryptManager with the scripts' own literals, and
/// what the scripts read from it. Positions are given in text-screen cells, (0, 0) the top left.
/// </summary>
public static class Scenes
{
	/// <summary>A new run: registers both scenes, loads the start screen and runs its first frame.</summary>
	public static void Boot ()
	{
		Engine.Reset ();
		Engine.Register (Name ("FyQ7DSQBKCA3DQ=="), BuildStart);
		Engine.Register (Name ("HSQ/BiQBKCA3DQ=="), BuildGame);
		Application.LoadLevel (Name ("FyQ7DSQBKCA3DQ=="));
		Engine.Frame ();
		Engine.Frame ();
	}

	static string Name (string hidden) { return EncryptManager.getInstance ().decode (hidden); }

	static Sprite Cells (string name, float columns, float rows) { return new Sprite (name, 0.36f * columns, 0.36f * rows); }

	static GameObject Put (string name, Vector3 cell)
	{
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = new Vector3 (-3.2f + 0.36f * cell.x, 4.8f - 0.36f * cell.y);
		return gameObject;
	}

	/// <summary>A tappable sprite: renderer, collider, and Scale.</summary>
	static GameObject Button (string name, Sprite sprite, Vector3 cell)
	{
		GameObject button = Put (name, cell);
		button.AddComponent<SpriteRenderer> ().sprite = sprite;
		button.AddComponent<BoxCollider> ();
		button.AddComponent<Scale> ();
		return button;
	}

	/// <summary>An object outside the scene, for Instantiate and the pool.</summary>
	static GameObject Prefab (string name, Sprite sprite)
	{
		GameObject prefab = new GameObject (name);
		Engine.scene.Remove (prefab);
		if (sprite != null) {
			prefab.AddComponent<SpriteRenderer> ().sprite = sprite;
			prefab.AddComponent<ScalePrefab> ();
		}
		return prefab;
	}

	static void BuildStart ()
	{
		StartGame startGame = new GameObject ("StartGame").AddComponent<StartGame> ();
		startGame.backClip = new AudioClip ("music");
		startGame.soundOn = Cells ("audio on", 3, 1);
		startGame.soundOff = Cells ("quiet", 3, 1);
		Button (Name ("KTEzEQM="), Cells ("start", 3, 1), new Vector3 (9, 8.5f));
		startGame.soundBtn = Button (Name ("KSonDRM="), startGame.soundOn, new Vector3 (9, 11.5f));
		startGame.soundBtn.AddComponent<Animator> ().SetBool (Name ("KSonDRMnNCQwDxIG"), true);
		Button (Name ("CQg9ERI="), Cells ("more games", 3, 1), new Vector3 (9, 14.5f));
		Button (Name ("OCw1DBkH"), Cells ("other game", 3, 1), new Vector3 (9, 17.5f));
		Button (Name ("Pz07Fw=="), Cells ("exit", 3, 1), new Vector3 (9, 20.5f));
		new GameObject (Name ("FSs3QwQKNTFyAgIGMyo=")).AddComponent<AudioSource> ().clip = startGame.backClip;
	}

	static void BuildGame ()
	{
		PoolManager.Pools [Name ("KTQnAgUHCio9Dw==")] = new SpawnPool ();
		Button (Name ("OCQxCBAQNTA8BygWOyc+Bg=="), Cells (". board", 10, 20), new Vector3 (6, 12));
		// Digits are drawn left of these markers from a quarter cell off centre, and the next piece
		// around its marker, so that no digit or block lies on a cell's edge.
		Put (Name ("OCoqPAQBNTc3"), new Vector3 (16.625f, 2.5f));
		Put (Name ("OCoqPBUHKTE="), new Vector3 (16.625f, 4.5f));
		Put (Name ("OCoqPBUQMyY5"), new Vector3 (14.75f, 8.25f));
		Button (Name ("NiA0Fw=="), Cells ("<", 3, 1), new Vector3 (2.5f, 24.5f));
		Button (Name ("PiolDQ=="), Cells ("v", 3, 1), new Vector3 (6.5f, 24.5f));
		Button (Name ("KCw1CwM="), Cells (">", 3, 1), new Vector3 (10.5f, 24.5f));
		Button (Name ("OSwgABsH"), Cells ("^", 3, 1), new Vector3 (14.5f, 24.5f));
		Control control = new GameObject ("Control").AddComponent<Control> ();
		control.spritePause = Cells ("pause", 3, 1);
		control.spritePlay = Cells ("resume", 3, 1);
		control.pauseBtn = Button (Name ("KiQnEBI9KCAhFhoH"), control.spritePause, new Vector3 (14.5f, 17.5f));
		control.pauseBtn.AddComponent<Animator> ();
		Button (Name ("Pz07Fw=="), Cells ("exit", 3, 1), new Vector3 (14.5f, 19.5f));

		Manager manager = new GameObject (Name ("HSQ/BiQBKCA3DQ==")).AddComponent<Manager> ();
		manager.speed = 1;
		manager.levelValues = new int[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90 };
		manager.isEndGame = false;
		manager.items = "IJLOTZS".Select (glyph => Prefab ("block", Cells (glyph.ToString (), 1, 1))).ToArray ();
		manager.gameObjectNumbers = "0123456789+".Select (glyph => Prefab ("number", Cells (glyph.ToString (), 1, 1))).ToArray ();
		manager.gameOver = Prefab ("game over", null);
		manager.gameOver.AddComponent<SpriteRenderer> ().sprite = Cells ("# game over", 10, 1);
		manager.partical = Prefab ("partical", null);
		manager.startGameClip = new AudioClip ("start");
		manager.gameOverClip = new AudioClip ("game over");
		manager.rotageClip = new AudioClip ("rotate");
		manager.moveClip = new AudioClip ("move");
		manager.levelUpClip = new AudioClip ("level up");
		manager.pauseClip = new AudioClip ("pause");
		manager.unPauseClip = new AudioClip ("unpause");
		manager.clearClip = new AudioClip ("clear");
		manager.lockClip = new AudioClip ("lock");
	}
}
