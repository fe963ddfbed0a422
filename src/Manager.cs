/*
 * Runs a falling-block game on a 22 by 12 grid. The border cells hold one shared sentinel object,
 * so bounds checks become ordinary occupancy checks. A piece is a shape id from 1 to 19 plus an
 * anchor curI, curJ. GetTetrisValue gives the piece's four cells, GetNextObjectId its rotation and
 * GetPrefabId its block prefab. Moves change the anchor and undo the change when canMove fails.
 * When a downward step fails, goDown locks the blocks into the grid, clears full rows, updates
 * score and level, and spawns the next piece.
 */
using UnityEngine;
using System;
using System.Collections;

public class Manager : MonoBehaviour {
	
	
	public AudioClip startGameClip;
	public AudioClip gameOverClip;
	public AudioClip rotageClip;
	public AudioClip moveClip;
	public AudioClip levelUpClip;
	public AudioClip pauseClip;
	public AudioClip unPauseClip;
	public AudioClip clearClip;
	public AudioClip lockClip;
	
	/// <summary>
	/// Cell size in pixels. Divided by pixelPerUnit, it gives 0.36 world units per cell.
	/// </summary>
	public const float unitW = 36.0f; // 36 pixel
	public const float unitH = 36.0f; // 36 pixel
	public const float numW  = 12.0f; // 12 pixel
	public const float numH  = 22.0f; // 22 pixel
	public const float pixelPerUnit = 100.0f; // 100 pixel per unit [1*1]
	/// <summary>
	/// Spawn anchor for the falling piece. Since offsets count downward from it, the piece's cells
	/// fall within rows 17 to 20 and columns 6 to 9.
	/// </summary>
	public const int   initI = 20; // vi tri xuat hien
	public const int   initJ = 6;  // vi tri suat hien
	/// <summary>
	/// Preview anchor. StartNewItem recentres the preview after placing it here.
	/// </summary>
	public const int   nextI = 11; // vi tri xuat hien tiep theo
	public const int   nextJ = 13; // vi tri suat hien tiep theo
	
	public GameObject[] items;
	private int curPrefabId;
	public int curObjectId;
	/// <summary>
	/// -1 means no next piece has been drawn yet, so the first StartNewItem draws both the current
	/// and the next piece.
	/// </summary>
	private int nextObjectId = -1;
	/// <summary>
	/// Indexed [row, column], with row 0 at the bottom. Null means empty; border cells and locked
	/// blocks are non-null.
	/// </summary>
	GameObject [,] gridObjects = new GameObject[(int)numH, (int)numW];
	/// <summary>
	/// Live blocks of the falling piece, in the same order as GetTetrisValue's cells.
	/// </summary>
	GameObject [] curObjects = new GameObject[4];
	GameObject [] nextTetris = new GameObject[4];
	
	public float speed;
	/// <summary>
	/// Ascending cleared-row counts; the level is the index of the band clearedRows falls into, plus
	/// one.
	/// </summary>
	public int[] levelValues;
	
	/// <summary>
	/// Anchor of the piece's 4 by 4 box. Offset k puts a cell k / 4 rows below curI and k % 4
	/// columns right of curJ.
	/// </summary>
	private int curI; // vi tri hien tai
	private int curJ;
	
	private GameObject[] scoreGO; // Game object for draw score
	private GameObject[] bestGO; // Game object for draw score
	private GameObject[] bonusGO;
	public GameObject[] gameObjectNumbers;
	
	private static Manager instance;
	
	private int  score = 0; // Score
	private int level = 0;  // Level
	public GameObject gameOver;
	
	/// <summary>
	/// Horizontal stretch factor, 1.5 * width / height. Examples: 1.0 on a 320 by 480 screen, 0.75
	/// on 480 by 960.
	/// </summary>
	private float ratio;
	
	public bool isPaused = false;
	
	public bool isEndGame = true;
	
	public bool isEndDown = true;
	public bool isEndLeft = true;
	public bool isEndRight = true;
	public bool isEndCircle = true;
	
	public GameObject partical;
	
	/// <summary>
	/// Total rows cleared in the game. countLevel maps this count to a level.
	/// </summary>
	private int clearedRows = 0;
	
	// Use this for initialization
	void Start () {
		showScore();
		showBest();
		
		// A clip plays only when the stored setting string equals the decoded value. Every sound
		// in this class uses the same check.
		if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
			AudioSource.PlayClipAtPoint (startGameClip, transform.position);
		}
		
		// Must be set before StartNewItem, because GetPosition multiplies by it.
		ratio = (480f * Screen.width) / (320f * Screen.height);
		StartNewItem();
		// The repeating call first runs after speed seconds, then every speed seconds after that.
		// goDown cancels it and starts it again.
		InvokeRepeating(EncryptManager.getInstance().decode("PSoWDAAM"), speed,speed);
		// The border is filled after the first spawn. That spawn's cells, in rows 17 to 20 and
		// columns 6 to 9, do not touch the border.
		initValue();
	}
	private Manager()
	{
		
	}
	
	/// <summary>
	/// On the first call, finds the named object and caches its Manager component. Later calls
	/// return the cached component.
	/// </summary>
	public static Manager Instance() 
	{
		if(null == instance)
		{
			instance = GameObject.Find(EncryptManager.getInstance().decode("HSQ/BiQBKCA3DQ==")).GetComponent<Manager>();
		}
		return instance;
	}
	
	public void StartNewItem()
	{
		curI = initI;
		curJ = initJ;
		
		// Random.Range with ints excludes the upper bound, so ids run from 1 to 19, matching the
		// switch tables.
		if (nextObjectId == -1) {
			curObjectId = UnityEngine.Random.Range (1, 20);
			nextObjectId = UnityEngine.Random.Range (1, 20);
		} else {
			curObjectId = nextObjectId;
			nextObjectId = UnityEngine.Random.Range (1, 20);
		}
		
		int[] tetrisValues = GetTetrisValue (curObjectId);
		int[] nextTetrisValues = GetTetrisValue (nextObjectId);
		
		int iMin = 1000;
		int iMax = 0;
		int jMin = 1000;
		int jMax = 0;
		
		for (int i = 0; i < 4; i++) {
			int k = tetrisValues [i];
			int kn = nextTetrisValues [i];
			// Example: id 3, offsets {0, 1, 2, 6}, at anchor 20, 6 gives cells (20,6), (20,7),
			// (20,8) and (19,8).
			int x = curI - k / 4;
			int y = curJ + k % 4;
			int xn = nextI - kn / 4;
			int yn = nextJ + kn % 4;
			if (xn < iMin)
			{
				iMin = xn;
			} 
			if (xn > iMax) 
			{
				iMax = xn;
			}
			if (yn < jMin) 
			{
				jMin = yn;
			} 
			if (yn > jMax) 
			{
				jMax = yn;
			}
			curObjects [i] = PoolManager.Pools [EncryptManager.getInstance ().decode ("KTQnAgUHCio9Dw==")].Spawn(items[GetPrefabId(curObjectId)].transform, GetPosition(x, y), Quaternion.identity).gameObject;
			
			// When the cell is occupied, this cell's block has already been spawned, and the
			// preview is left as it was.
			if (gridObjects [x, y] != null) 
			{
				EndGame ();
				return; 
			}
			
			// Old preview blocks go back to the pool before the new ones are spawned, so the four
			// slots are reused.
			if (nextTetris [i] != null) {
				PoolManager.Pools [EncryptManager.getInstance ().decode ("KTQnAgUHCio9Dw==")].Despawn (nextTetris [i].transform);
			}
			
			nextTetris [i] = PoolManager.Pools [EncryptManager.getInstance ().decode ("KTQnAgUHCio9Dw==")].Spawn(items[GetPrefabId(nextObjectId)].transform, GetPosition(xn, yn) , Quaternion.identity).gameObject;
		}
		// Midpoint of the preview's bounding corners. Subtracting it and adding the anchor
		// object's position centres the preview on that object. Example: id 2 at 11, 13 spans
		// (11,13) to (11,16), so the shift centres columns 13 to 16.
		Vector3 vDif = ((GetPosition (iMin, jMin) + GetPosition (iMax, jMax)) / 2);
		for (int i = 0; i < 4; i++) {
			nextTetris[i].transform.position += -vDif + GameObject.Find (EncryptManager.getInstance ().decode ("OCoqPBUQMyY5")).transform.position;
		}
	}
	
	void resetPosition()
	{
		int[] tetrisValues = GetTetrisValue (curObjectId);
		
		for (int i = 0; i < 4; i++) {
			int k = tetrisValues [i];
			int x = curI - k / 4;
			int y = curJ + k % 4;
			curObjects [i].transform.position = GetPosition (x, y);
		}
	}
	
	/// <summary>
	/// World position of a cell relative to the named origin object. Horizontal offset is ((j - 6)
	/// * 0.36 + 0.18) times ratio; vertical offset is (i - 11) * 0.36 + 0.18. Example: cell 11, 6
	/// lands 0.18 * ratio right of the origin and 0.18 above it.
	/// </summary>
	Vector3 GetPosition(int i, int j)
	{
		return GameObject.Find(EncryptManager.getInstance ().decode ("OCQxCBAQNTA8BygWOyc+Bg==")).transform.position + new Vector3(((j - (numW / 2)) * unitW / pixelPerUnit + 0.18f) * ratio, (i - (numH / 2)) * unitH / pixelPerUnit + 0.18f, 0.0f);
	}
	
	/// <summary>
	/// All ids in one rotation cycle share a prefab index, so rotating keeps the same block prefab.
	/// For example, ids 3 to 6 all use 1.
	/// </summary>
	int GetPrefabId(int id)
	{
		switch (id) {
		case 1: return 0;
		case 2: return 0;
		case 3: return 1;
		case 4: return 1;
		case 5: return 1;
		case 6: return 1;
		case 7: return 2;
		case 8: return 2;
		case 9: return 2;
		case 10: return 2;
		case 11: return 3;
		case 12: return 4;
		case 13: return 4;
		case 14: return 4;
		case 15: return 4;
		case 16: return 5;
		case 17: return 5;
		case 18: return 6;
		case 19: return 6;
			
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// Rotation cycles: 1-2, 3-6, 7-10, 12-15, 16-17 and 18-19 each step to the next id and wrap
	/// around. Id 11 maps to itself. Unknown ids return -1.
	/// </summary>
	int GetNextObjectId(int id)
	{
		switch (id) {
		case 1: return 2;
		case 2: return 1;
		case 3: return 4;
		case 4: return 5;
		case 5: return 6;
		case 6: return 3;
		case 7: return 8;
		case 8: return 9;
		case 9: return 10;
		case 10: return 7;
		case 11: return 11;
		case 12: return 13;
		case 13: return 14;
		case 14: return 15;
		case 15: return 12;
		case 16: return 17;
		case 17: return 16;
		case 18: return 19;
		case 19: return 18;
			
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// Each entry is four offsets in a 4 by 4 box, read row by row: k / 4 rows down, k % 4 columns
	/// right. Unknown ids return null.
	/// </summary>
	int[] GetTetrisValue(int id)
	{
		switch (id) {
		case 1:
			return new int[] {0, 4, 8, 12};
		case 2:
			return new int[] {0, 1, 2, 3};
		case 3:
			return new int[] {0, 1, 2, 6};
		case 4:
			return new int[] {1, 5, 8, 9};
		case 5:
			return new int[] {0, 4, 5, 6};
		case 6:
			return new int[] {0, 1, 4, 8};
		case 7:
			return new int[] {2, 4, 5, 6};
		case 8:
			return new int[] {0, 4, 8, 9};
		case 9:
			return new int[] {0, 1, 2, 4};
		case 10:
			return new int[] {0, 1, 5, 9};
		case 11:
			return new int[] {0, 1, 4, 5};
		case 12:
			return new int[] {0, 1, 2, 5};
		case 13:
			return new int[] {1, 4, 5, 9};
		case 14:
			return new int[] {1, 4, 5, 6};
		case 15:
			return new int[] {0, 4, 5, 8};
		case 16:
			return new int[] {1, 4, 5, 8};
		case 17:
			return new int[] {0, 1, 5, 6};
		case 18:
			return new int[] {1, 2, 4, 5};
		case 19:
			return new int[] {0, 4, 5, 9};
			
		default:
			return null;
		}
	}
	
	void showBest()
	{
		ArrayList bests = new ArrayList ();
		
		
		// The stored best is raised to the current score when lower and saved, so the displayed
		// best is never below the current score.
		int pre = PlayerPrefs.GetInt (EncryptManager.getInstance ().decode ("OCAhFw=="));
		if (pre < score) 
		{
			pre = score;
			PlayerPrefs.SetInt(EncryptManager.getInstance().decode("OCAhFw=="), pre);
		}
		
		if (pre == 0) 
		{
			bests.Add (0);
		} else {
			// Digits are collected least significant first, so 305 gives 5, 0, 3. Each digit
			// indexes gameObjectNumbers.
			while (pre > 0) {
				bests.Add (pre % 10);
				pre /= 10;
			}
		}
		
		if (bestGO != null && bestGO.Length >= 1) {
			foreach (GameObject item in bestGO) {
				Destroy (item);
			}
		}
		
		bestGO = new GameObject[bests.Count];
		// Digit 0 sits at the anchor, and each later digit sits left of it by the summed widths of
		// the digits before it. The final shift moves the whole group right by a quarter of the
		// total width.
		bestGO [0] = Instantiate (gameObjectNumbers [(int)bests [0]], GameObject.Find(EncryptManager.getInstance().decode("OCoqPBUHKTE=")).transform.position, Quaternion.identity) as GameObject;
		float lengths = bestGO [0].GetComponent<Renderer>().bounds.size.x;
		for (int i = 1; i < bests.Count; i++) {
			bestGO [i] = Instantiate (gameObjectNumbers [(int)bests [i]], GameObject.Find(EncryptManager.getInstance().decode("OCoqPBUHKTE=")).transform.position + new Vector3 (-lengths, 0, 0), Quaternion.identity) as GameObject;
			lengths += bestGO [i].GetComponent<Renderer>().bounds.size.x;
			
		}
		for (int i = 0; i < bestGO.Length; i++) {
			bestGO [i].transform.position += new Vector3 (lengths / 4, 0, 0);
		}
	}
	
	void showScore()
	{
		ArrayList scores = new ArrayList ();
		int sc = score;
		if (sc == 0) 
		{
			scores.Add (0);
		} else {
			while (sc > 0) {
				scores.Add (sc % 10);
				sc /= 10;
			}
		}
		
		// Previous digit objects are destroyed first, so redraws do not stack.
		if (scoreGO != null && scoreGO.Length >= 1) {
			foreach (GameObject item in scoreGO) {
				Destroy (item);
			}
		}
		
		scoreGO = new GameObject[scores.Count];
		scoreGO [0] = Instantiate (gameObjectNumbers [(int)scores [0]], GameObject.Find(EncryptManager.getInstance().decode("OCoqPAQBNTc3")).transform.position, Quaternion.identity) as GameObject;
		float lengths = scoreGO [0].GetComponent<Renderer>().bounds.size.x;
		
		for (int i = 1; i < scores.Count; i++) {
			scoreGO [i] = Instantiate (gameObjectNumbers [(int)scores [i]], GameObject.Find(EncryptManager.getInstance().decode("OCoqPAQBNTc3")).transform.position + new Vector3 (-lengths, 0, 0), Quaternion.identity) as GameObject;
			lengths += scoreGO [i].GetComponent<Renderer>().bounds.size.x;
		}
		for (int i = 0; i < scoreGO.Length; i++) {
			scoreGO [i].transform.position += new Vector3 (lengths / 4, 0, 0);
		}
	}
	
	void showBonus(int bonus, Vector3 bonusPos)
	{
		ArrayList bonuses = new ArrayList ();
		
		while (bonus > 0) {
			bonuses.Add (bonus % 10);
			bonus /= 10;
		}
		
		// Glyph 10 is added last, so it is drawn leftmost. Bonus is at least 1 here, because
		// clearFullRows calls this only after a row is cleared.
		bonuses.Add (10);
		
		bonusGO = new GameObject[bonuses.Count];
		bonusGO [0] = Instantiate (gameObjectNumbers [(int)bonuses [0]], bonusPos, Quaternion.identity) as GameObject;
		float lengths = bonusGO [0].GetComponent<Renderer>().bounds.size.x;
		
		for (int i = 1; i < bonuses.Count; i++) {
			bonusGO [i] = Instantiate (gameObjectNumbers [(int)bonuses [i]], bonusPos + new Vector3 (-lengths, 0, 0), Quaternion.identity) as GameObject;
			lengths += bonusGO [i].GetComponent<Renderer>().bounds.size.x;
		}
		for (int i = 0; i < bonusGO.Length; i++) {
			bonusGO [i].transform.position += new Vector3 (lengths / 4, 0, 0);
			// Each glyph gets a BonusMove component and an iTween move built from decoded option
			// names.
			bonusGO [i].AddComponent<BonusMove> ();
			iTween.MoveBy (bonusGO[i], iTween.Hash (EncryptManager.getInstance ().decode ("Iw=="), 1, EncryptManager.getInstance ().decode ("Liw/Bg=="),2,EncryptManager.getInstance ().decode ("PiA+Ag4="),0, EncryptManager.getInstance ().decode ("NSsxDBoSNiAmBg=="), EncryptManager.getInstance ().decode ("OCo8FgQnNCE=")));
		}
	}
	
	/// <summary>
	/// Marks the border with one shared empty object: bottom row 0, top row 21, column 0 and column
	/// 11.
	/// </summary>
	void initValue()
	{
		GameObject initGO = new GameObject ();
		for (int i = 0; i < numW; i++) {
			gridObjects [0, i] = initGO;
			gridObjects [(int)numH - 1, i] = initGO;
		}
		for (int j = 0; j < numH; j++) {
			gridObjects [j, 0] = initGO;
			gridObjects [j, (int)numW - 1] = initGO;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Because border cells are non-null, this check also rejects any placement on the edge.
	/// </summary>
	bool canMove()
	{
		int[] tetrisValues = GetTetrisValue (curObjectId);
		
		for (int i = 0; i < 4; i++) {
			int k = tetrisValues [i];
			int x = curI - k / 4;
			int y = curJ + k % 4;
			if (gridObjects [x, y] != null) {
				return false;
			}
		}
		return true;
	}
	
	public void goDown()
	{
		if (isPaused || isEndGame) 
		{
			return;
		}
		// The step is applied first and undone on collision, so the anchor always names a free
		// placement.
		curI--;
		
		if (canMove ()) {
			
			if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode("LjcnBg==")) == 0) {
				AudioSource.PlayClipAtPoint (moveClip, transform.position);
			}
			
			resetPosition ();
		} else {
			curI++;
			
			// Locking copies the falling blocks into the grid, so later checks see them as
			// occupied.
			int[] tetrisValues = GetTetrisValue (curObjectId);
			
			for (int i = 0; i < 4; i++) {
				int k = tetrisValues [i];
				int x = curI - k / 4;
				int y = curJ + k % 4;
				gridObjects [x, y] = curObjects [i];
			}
			
			if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
				AudioSource.PlayClipAtPoint (lockClip, transform.position);
			}
			
			clearFullRows ();
			
			isEndDown = true;
			// Tells Control to ignore down until the button is released, so a held down press does
			// not drive the new piece.
			Control.isNew = true;
			StartNewItem();
		}
		// Restarting the repeating call resets its timer after every step, manual or timed. It
		// also picks up any speed change made by countLevel.
		CancelInvoke ();
		InvokeRepeating (EncryptManager.getInstance ().decode ("PSoWDAAM"), speed, speed);
	}
	
	// End game
	void EndGame() 
	{
		// Places the game-over object at row 10 in the spawn column, nudged left. Setting
		// isEndGame then makes goDown return at once.
		Instantiate (gameOver, GetPosition(10, initJ) + new Vector3(-0.17f, 0, 0), Quaternion.identity);
		isEndGame = true;
		
		if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode("LjcnBg==")) == 0) {
			AudioSource.PlayClipAtPoint (gameOverClip, transform.position);
		}
		SocialManager.Instance.ShowInterstitialAds();
		SocialManager.Instance.RequestInterstitial();
	}
	
	
	// get BONUS
	void clearFullRows()
	{
		// Scans the interior only: rows 1 to 20 and columns 1 to 10.
		int curRow = 1;
		int fullRows = 0;
		
		Vector3 bonusPos = Vector3.zero;
		
		while (curRow <= initI) {
			bool isFull = true;
			for (int j = 1; j <= 10; j++) {
				if (gridObjects[curRow, j] == null) {
					isFull = false;
					break;
				}
			}
			if (!isFull) {
				// curRow advances only past rows that are not full. After a clear, the rows above
				// drop into curRow, so it is checked again.
				curRow++;
				continue;
			}
			
			fullRows += 1;
			clearedRows += 1;
			for (int j = 1; j <= 10; j++) {
				GameObject block = gridObjects[curRow, j];
				// The column-5 block's position is kept for the bonus display. Particles appear on
				// even columns, five per cleared row.
				if (j == 5) 
				{
					bonusPos = block.transform.position;
				}
				if (j % 2 == 0)
				{
					Instantiate(partical, block.transform.position, Quaternion.identity);
				}
				
				PoolManager.Pools [EncryptManager.getInstance ().decode ("KTQnAgUHCio9Dw==")].Despawn(block.transform);
				
				gridObjects[curRow, j] = null;
				
			}
			// Each row from curRow up to 19 takes the blocks from the row above, which are moved
			// on screen with GetPosition. Row 20 ends up empty, and the border row 21 stays in
			// place.
			for (int i = curRow; i <= initI - 1; i++) {
				for (int j = 1; j <= 10; j++) {
					if (gridObjects[i + 1, j] != null) {
						gridObjects[i + 1, j].transform.position = GetPosition(i, j);
						gridObjects[i, j] = gridObjects[i + 1, j];
						gridObjects[i + 1, j] = null;
					}
				}
			}
			
			if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
				AudioSource.PlayClipAtPoint (clearClip, transform.position);
			}
		}
		if (fullRows > 0) {
			// The bonus is the square of the rows cleared at once: 1, 4, 9 or 16 for one to four
			// rows.
			int bonus = fullRows * fullRows;
			score += bonus;
			drawScore ();
			showBonus(bonus, bonusPos);
		}
	}
	
	void drawScore()
	{
		showScore ();
		countLevel ();
	}
	
	void countLevel()
	{
		for (int i = 0; i < levelValues.Length - 1; i++) {
			// clearedRows beyond the last band matches no range, so level stays at its last value.
			if (clearedRows >= levelValues[i] && clearedRows < levelValues[i + 1])
			{
				level = i + 1;
				break;
			}
		}
		// Speed drops by 0.1 seconds per level. Example: levelValues {0, 10, 20, 30} with 15
		// cleared rows gives level 2 and speed 0.8. The new speed applies when goDown next
		// restarts the repeating call.
		speed = 1.0f - level * 0.1f;
		showBest ();
	}
	
	public void goRight()
	{
		// A blocked move restores the column. The move clip plays either way.
		curJ++;
		if (canMove ())  {
			resetPosition ();
		} else {
			curJ--;
		}
		
		if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
			AudioSource.PlayClipAtPoint (moveClip, transform.position);
		}
	}
	
	public void goLeft()
	{
		curJ--;
		
		if (canMove ()) {
			resetPosition ();
		} else {
			curJ++;
		}
		
		if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
			AudioSource.PlayClipAtPoint (moveClip, transform.position);
		}
	}
	
	public void goCircle()
	{
		// Checks the rotated cells before switching id. If blocked, shifts one column left and
		// retries the rotation; when the shifted spot is also blocked, or the retry fails, it undoes
		// the shift and cancels.
		int nextId = GetNextObjectId (curObjectId);
		int[] nextValues = GetTetrisValue (nextId);
		
		for (int i = 0; i < 4; i++) {
			int k = nextValues [i];
			int x = curI - k / 4;
			int y = curJ + k % 4;
			if (gridObjects [x, y] != null)
			{
				// Each recursive call can shift the piece one more column left before retrying.
				curJ--;
				if (canMove ())
				{
					int curId = curObjectId;
					resetPosition ();
					goCircle ();
					if (curObjectId == curId)
					{
						curJ++;
						resetPosition ();
					}
				} else {
					curJ++;
				}
				return;
			}
		}
		
		// The rotation is committed here. The checks below then move the anchor so the new shape's
		// rightmost cell is at most column 10 and its lowest cell at least row 1.
		curObjectId = GetNextObjectId (curObjectId);
		int[] tetrisValues = GetTetrisValue (curObjectId);
		int jMax = curJ;
		int iMin = curI;
		
		for (int i = 0; i < 4; i++) {
			int k = tetrisValues [i];
			int x = curI - k / 4;
			int y = curJ + k % 4;
			if (jMax < y) {
				jMax = y;
			}
			if (iMin > x) {
				iMin = x;
			}
		}
		
		if (jMax >= numW - 1) {
			// Example: with jMax 11, curJ moves left one, putting the rightmost cell in column 10.
			// Likewise, iMin 0 raises curI by one.
			curJ = curJ + (int)numW - jMax - 2;
		}
		
		if (iMin <= 0) {
			curI = curI - iMin + 1; 
		}
		resetPosition ();
		
		if (PlayerPrefs.GetString (EncryptManager.getInstance ().decode ("KSonDRMnNCQwDxIG")).CompareTo (EncryptManager.getInstance ().decode ("LjcnBg==")) == 0) {
			AudioSource.PlayClipAtPoint (rotageClip, transform.position);
		}
	}
}
