/*
 * Runs a 4×4 tile-merging game: the player drags across orthogonally adjacent tiles of one color,
 * and on release all but the last tile are cleared and the last one receives the sum. Start builds
 * the grid and hands control to either a scripted tutorial (StartHelp, SetShowHelp,
 * WaitForShowMsg, FinalHelpTxt) or the intro animation (WaitforScale). Update feeds raycast hits
 * into SelectObject, which grows or trims the path in _TempSelect via CanSelectNext. On release,
 * GetResultScore applies the merge and IsanyMovesLeft decides whether OnGameover runs. The static
 * flags StartGame, isGameover and isPause gate all input, and the high score is stored through
 * GS.PlayerProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable pair of colors; SetSumBorderColor tints the sum border with the _Normal color of
/// the chosen entry in _fontColList.
/// </summary>
[System.Serializable]
public class FontColor
{
	public Color _Normal;
	public Color _depressed;
}

public class GameLogic : MonoBehaviour {
	
	private exSpriteFont[] fontObjs;

	public GameObject hudContainer;
	private RaycastHit buttonHit;
	/// <summary>
	/// Static, and looked up by object name in Awake, so the HUD camera must exist in the scene
	/// before this component wakes.
	/// </summary>
	private static Camera Cam=null;
	private CellObj _selectObj;
	/// <summary>
	/// The cells of the current drag path in the order they were entered; index 0 is where the drag
	/// began.
	/// </summary>
	private List<CellObj> _TempSelect;
	/// <summary>
	/// Grid of tiles indexed as _Cells[row][column]; Start fills it with four rows of four from
	/// CellsTails.
	/// </summary>
	[HideInInspector]
	public List<List<CellObj>> _Cells;

	[SerializeField]
	public List<FontColor> _fontColList;

	/// <summary>
	/// Set in Awake so other scripts can reach the single running instance.
	/// </summary>
	public static GameLogic m_GameLogic;

	public TextMesh _ScoreFont;
	public TextMesh _sumScore;
	private int m_Score;
	private CellObj _PrevSelectObj;
	public exSpriteBorder mouseSelectBorder;
	public GameObject LshapeBorder;
	public Transform SumBorder;
	/// <summary>
	/// Direction code of the latest step in the path, set by CanSelectNext; -1 means none yet.
	/// </summary>
	private int MoveDir = -1;
	/// <summary>
	/// Direction of the path's first step, kept so the border can be restored when the path is
	/// trimmed back.
	/// </summary>
	private int PreMoveDir = -1;
	private float minBorderLength = 280.0f;
	private float Row_offSet;
	private float Column_offset;
	private float Angle;

	public GameObject GameOverPopUp;
	public TextMesh BestScore;
	public TextMesh GameOverScore;
	public static bool isGameover;
	public static bool StartGame;
	public GameObject soundObj;
	public GameObject RestartObj;
	public GameObject ScoreObj;
	private bool isDirChanged;

	private int SumScore;
	public GameObject HighScoreBtn;
	public GameObject RestartBtn;
	public GameObject ShareBtn;
	public GameObject NoadsBtn;
	public GameObject BestScoreParent;
	public GameObject GameOverTitle;
	public ParticleSystem _particals;
	private bool IsGameStarted;
	/// <summary>
	/// Row and column of a tile found by IsanyMovesLeft to have a merge available; ShowBlinkHelp
	/// blinks that tile's group.
	/// </summary>
	private int Row_Index;
	private int Col_IndexY;

	/// <summary>
	/// Time after which an idle player gets the blink hint; each release pushes it 5 seconds ahead.
	/// </summary>
	private float LastClicktime;
	public Animator HandAnim;
	private int HelpId;
	public TextMesh HintText;

	/// <summary>
	/// Sixteen tile values placed in row-major order on the board during the tutorial.
	/// </summary>
	int[] cellArray = { 20, 2, 17, 36, 13, 4, 3, 4, 6, 32, 45, 11, 15, 51, 9, 13 };
	public CellObj[] CellsTails;
	private CellObj _HelpCell;

	private int BlinkSoundId;
	public AudioClip[] BlinkSounds;

	int RandomSubBg;

	private Button m_ResetBtn;
	private Button m_SoundBtn;

	public TextMesh _GamePlayBestScore;

	public static bool isPause;

	void Awake()
	{
		// Assigned before any Start runs, so other components may use m_GameLogic from their own
		// Start.
		m_GameLogic = this;

		Cam = GameObject.Find("00_HUDCamera").GetComponent<Camera>();
	}

	// Use this for initialization
	void Start()
	{
		// Input stays blocked until the chosen intro coroutine sets StartGame to true.
		BGSound.Instance.audio.volume = 1.0f;
		m_ResetBtn = RestartObj.transform.GetComponent<Button>();
		m_SoundBtn = soundObj.transform.GetComponent<Button>();

		BlinkSoundId = 0;
		_HelpCell = null;

		HintText.text = string.Empty;
		LastClicktime = Time.timeSinceLevelLoad + 5f;

		int index = 0;

		m_Score = 0;
	
		_TempSelect = new List<CellObj>();
		LastClicktime = 0;
		_ScoreFont.text = string.Empty;
		_sumScore.text = string.Empty;
		isGameover = false;
		isDirChanged = false;
		List<CellObj> _subCells = new List<CellObj>();
		SumBorder.renderer.material.color = new Color32(255, 255, 255, 255);


		_Cells = new List<List<CellObj>>();

		// CellsTails is read row-major, so the tile at CellsTails[4*i + j] becomes _Cells[i][j];
		// with 16 entries, index 6 lands in row 1, column 2.
		if (CellsTails.Length > 0)
		{
			for (int i = 0; i < 4; i++)
			{
				_subCells = new List<CellObj>();
				for (int j = 0; j < 4; j++)
				{
					_subCells.Add(CellsTails[index]);

					if (index < CellsTails.Length)
					{
						index++;
					}
				}
				_Cells.Add(_subCells);
			}
		}
		_particals.Play();


		IsGameStarted = false;
		// The tutorial replaces the saved board with the fixed cellArray layout; otherwise
		// WaitforScale restores the saved board.
		if (GS.PlayerProgress.IsShowHelp)
		{
			StartCoroutine(StartHelp());
		}
		else
		{
			StartCoroutine(WaitforScale());
		}

		Row_Index = -1;
		Col_IndexY = -1;

		m_ResetBtn.SetDisable(false);
		m_SoundBtn.SetDisable(false);

		// Unparented so the hand is not scaled or moved with the tiles until SetShowHelp parents
		// it.
		HandAnim.transform.parent = null;
		isPause = false;
	}

	/// <summary>
	/// StartGame stays false for the whole animation, which makes Update ignore input and ResetGame
	/// return early until the tiles have scaled in.
	/// </summary>
	private IEnumerator WaitforScale()
	{
		yield return new WaitForSeconds(0.2f);

		SFX.Instance.AudioPlaySFX(6);

		float animTime = 0.5f;
		int tmpscore = 0;
		int tileScore = 0;

		StartGame = false;

		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// A saved value of -1 shows the tile empty and is left out of the score; every
				// other value is added, so saved values 3, 5 and 12 show a score of 20.
				if (_Cells[i][j].GetSaveCellData() == -1)
				{
					_Cells[i][j].SetText(-1);
				}
				else
				{
					tileScore = _Cells[i][j].GetSaveCellData();
					_Cells[i][j].SetText(tileScore);
					tmpscore += tileScore;
				}
				iTween.ScaleTo(_Cells[i][j].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1.0f), "time", animTime, "easetype", iTween.EaseType.spring));
				yield return new WaitForSeconds(0.05f);
			}
		}

		if (GS.PlayerProgress.HighScore > 0)
		{
			_GamePlayBestScore.text = "" + GS.PlayerProgress.HighScore;
		}
		else
		{
			_GamePlayBestScore.text = string.Empty;
		}
		// A score of zero leaves the label blank instead of showing 0.
		if (tmpscore > 0)
		{
			_ScoreFont.text = "" + tmpscore;
		}
		iTween.ScaleTo(soundObj, iTween.Hash("scale", new Vector3(0.72f, 0.72f, 1.0f), "time", animTime, "easetype", iTween.EaseType.spring));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(RestartObj, iTween.Hash("scale", new Vector3(0.72f, 0.72f, 1.0f), "time", animTime, "easetype", iTween.EaseType.spring));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(_GamePlayBestScore.gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", animTime, "easetype", iTween.EaseType.spring));
		iTween.ScaleTo(ScoreObj, iTween.Hash("scale", new Vector3(1f, 1f, 1.0f), "time", 1f));

		StartGame = true;
	}

	/// <summary>
	/// Every tile's collider is switched off as it is filled, so the raycast in Update can only hit
	/// tiles that SetShowHelp switches back on.
	/// </summary>
	private IEnumerator StartHelp()
	{
		yield return new WaitForSeconds(0.2f);
		HandAnim.gameObject.SetActive(true);
		float animTime = 0.5f;


		StartGame = false;
		int id = 0;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				_Cells[i][j].SetText(cellArray[id]);
				id++;
				_Cells[i][j].transform.GetComponent<MeshCollider>().enabled = false;
				iTween.ScaleTo(_Cells[i][j].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1.0f), "time", 0.5f, "easetype", iTween.EaseType.spring));
				yield return new WaitForSeconds(0.05f);
			}
			// Runs after each row, and the fourth row's tiles are filled after the third call; the
			// collider settings left in place are those of the final call.
			SetShowHelp(1);
		}
		yield return new WaitForSeconds(0.2f);
		StartGame = true;
		HintText.text = "Combine the same colored\ntiles to join the numbers";
	}

	/// <summary>
	/// Each step switches on the colliders of only the tiles in the scripted move, moves the hand
	/// under those tiles and sets the animator flags for that step; step 4 ends the tutorial.
	/// </summary>
	private void SetShowHelp(int Id)
	{
		switch (Id)
		{
			case 1:
				_Cells[0][1].transform.GetComponent<MeshCollider>().enabled = true;
				_Cells[1][1].transform.GetComponent<MeshCollider>().enabled = true;
				_Cells[1][2].transform.GetComponent<MeshCollider>().enabled = true;
				_Cells[1][3].transform.GetComponent<MeshCollider>().enabled = true;
				HandAnim.transform.parent = _Cells[0][1].transform.parent.transform;
				// The hand is positioned at the world origin after being reparented under the
				// step's tiles.
				HandAnim.transform.position =new Vector3(0f,0f,0f);
				HandAnim.SetBool("tut_03", true);
				HelpId = 1;
				break;
			case 2:
				HintText.text = "Now combine these tiles\nto get a higher number value";
				_Cells[3][3].transform.GetComponent<MeshCollider>().enabled = true;
				_Cells[1][3].transform.GetComponent<MeshCollider>().enabled = true;
				_Cells[2][3].transform.GetComponent<MeshCollider>().enabled = true;
				HandAnim.transform.parent = _Cells[3][3].transform.parent.transform;
				HandAnim.transform.position =new Vector3(0f,0f,0f);
				HandAnim.SetBool("tut_03", false);
				HandAnim.SetBool("tut_04", true);
				break;
			case 3:
				_Cells[3][3].transform.GetComponent<MeshCollider>().enabled = false;
				_Cells[2][3].transform.GetComponent<MeshCollider>().enabled = false;
				_Cells[0][3].transform.GetComponent<MeshCollider>().enabled = true;
				HandAnim.transform.parent = _Cells[0][3].transform.parent.transform;
				HandAnim.transform.position =new Vector3(0f,0f,0f);
				HandAnim.SetBool("tut_05", true);
				HandAnim.SetBool("tut_04", false);
				HintText.text = "Combine as many higher\nnumbers you can to score Big";
				break;
			case 4:
				HandAnim.gameObject.SetActive(false);
				StartCoroutine(FinalHelpTxt());
				break;
		}
		HandAnim.renderer.enabled = true;
	}

	/// <summary>
	/// Runs after the last tutorial move: after 2.5 seconds every collider is switched back on, the
	/// board is reset into a normal game, and the help flag and the tutorial's high score are
	/// cleared and saved.
	/// </summary>
	private IEnumerator FinalHelpTxt()
	{
		HintText.text = "Let's go on...";
		yield return new WaitForSeconds(2.5f);
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				_Cells[i][j].transform.GetComponent<MeshCollider>().enabled = true;
			}
		}
		// Delays the first idle hint by 10 seconds after the tutorial ends.
		LastClicktime = Time.timeSinceLevelLoad + 10;
		StartCoroutine(ClearHintText());
		ResetGame();
		GS.PlayerProgress.IsShowHelp = false;
		GS.PlayerProgress.HighScore = 0;
		GS.SavePlayerPreferences();
	}

	/// <summary>
	/// Clears the hint after two seconds; several callers start it right after setting a message.
	/// </summary>
	private IEnumerator ClearHintText()
	{
		yield return new WaitForSeconds(2f);
		HintText.text = string.Empty;
	}

	/// <summary>
	/// Returns at once while an intro or tutorial animation has StartGame false.
	/// </summary>
	public void ResetGame()
	{
		if (!StartGame)
			return;

		BGSound.Instance.audio.volume = 1.0f;

		// The reset sound is played only when sound effects are not muted.
		if(SFX.Instance.audio.mute==false)
		{
			audio.clip = BlinkSounds[2];
			audio.loop = false;
			audio.Play();
		}

		ResetMouseBorder();
		isPause = false;
		m_ResetBtn.SetDisable(false);
		m_SoundBtn.SetDisable(false);
	
		SumBorder.renderer.material.color = new Color32(255, 255, 255, 255);
		_HelpCell = null;
		HandAnim.transform.parent = null;
		HandAnim.transform.position = new Vector3(-3.2f, -10f, -2.2f);
		HandAnim.gameObject.SetActive(false);
		
		
		Row_Index = -1;
		Col_IndexY = -1;
		HelpId = 0;
		m_Score = 0;

		_ScoreFont.text = string.Empty;

		_sumScore.text = string.Empty;
		isGameover = false;
		HintText.text = string.Empty;

		iTween.MoveTo(ScoreObj, iTween.Hash("position", new Vector3(0.0f, 5.35f, 0.0f), "time", 1f));

		// Each tile is unrotated, since OnGameover spins them, then scaled to zero and cleared
		// before WaitforScale scales them back in.
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				_Cells[i][j].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				iTween.ScaleTo(_Cells[i][j].gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 1f), "time", 0.1f));
				_Cells[i][j].ResetPos();
				_Cells[i][j].ClearData();
			}
		}
		iTween.ScaleTo(GameOverTitle, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(BestScoreParent, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		IsGameStarted = false;
		iTween.ScaleTo(HighScoreBtn, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(RestartBtn, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(ShareBtn, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(NoadsBtn, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		// Replays the intro, which again blocks input until StartGame is true.
		StartCoroutine(WaitforScale());
	}

	/// <summary>
	/// Hides the drag borders and returns SumBorder under mouseSelectBorder; it is detached first
	/// so its 0.86 × 0.72 scale is set while it has no parent, and only then reattached at the
	/// local origin.
	/// </summary>
	private void ResetMouseBorder()
	{
		mouseSelectBorder.transform.parent = null;
		SumBorder.transform.parent = null;
		SumBorder.transform.localScale = new Vector3(0.86f, 0.72f, 1f);
		SumBorder.transform.parent = mouseSelectBorder.transform;
		SumBorder.localPosition = new Vector3(0f, 0f, 0f);
		SumBorder.renderer.material.color = new Color32(255, 255, 255, 255);
		mouseSelectBorder.transform.position = new Vector3(0f, 0f, 0f);
		mouseSelectBorder.gameObject.SetActive(false);
		LshapeBorder.SetActive(false);
	}

	/// <summary>
	/// Clears the drag path and its direction state; each border is turned off before the list is
	/// emptied, since afterwards there is no list left to reach those cells through.
	/// </summary>
	private void Reset()
	{
		MoveDir = -1;
		PreMoveDir = -1;
		_PrevSelectObj = null;
		isDirChanged = false;
		for (int i = 0; i < _TempSelect.Count; i++)
		{
			_TempSelect[i].DisableBorder();

		}
		_TempSelect.Clear();
	}

	// Update is called once per frame
	void Update()
	{
		// Pressing A ends the game at once, even when no moves are blocked.
		if (Input.GetKey(KeyCode.A) && !isGameover)
		{
			StartCoroutine(OnGameover());
			isGameover = true;
		}

		if (isGameover || !StartGame || isPause)
			return;

		// The idle hint only starts after the first successful merge, which sets IsGameStarted,
		// and never runs during the tutorial.
		if (!GS.PlayerProgress.IsShowHelp && IsGameStarted)
		{
			// With LastClicktime set to now + 5, the hint fires 5 seconds after the last release
			// and then every 5 seconds while the player stays idle.
			if (!IsClicked && Time.timeSinceLevelLoad - LastClicktime > 0)
			{
				LastClicktime = Time.timeSinceLevelLoad + 5f;
				ShowBlinkHelp();
			}
		}

		if (Input.GetMouseButton(0))
		{
			IsClicked = true;
			// Rays reach 200 units from the HUD camera; hits on objects without a CellObj are
			// ignored.
			if (Physics.Raycast(Cam.ScreenPointToRay(Input.mousePosition), out buttonHit, 200))
			{
				_selectObj = buttonHit.transform.GetComponent<CellObj>();
				if (_selectObj != null)
				{
					// Skips the frame while the pointer stays over the cell last handled, so a
					// held press does not reprocess one cell every frame.
					if (_PrevSelectObj != _selectObj)
					{
						if (GS.PlayerProgress.IsShowHelp)
						{
							HandAnim.renderer.enabled = false;
						}
						SelectObject(_selectObj);
					}
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Stops the looped drag sound that SelectObject started.
			audio.Stop();

			LastClicktime = Time.timeSinceLevelLoad + 5f;
			IsClicked = false;
			ResetMouseBorder();
			// Must run before IsanyMovesLeft so the move check sees the board after this merge.
			GetResultScore();
			// Also sets Row_Index and Col_IndexY when a move exists, which ShowBlinkHelp later
			// reads.
			if (!GS.PlayerProgress.IsShowHelp && !IsanyMovesLeft() && !isGameover)
			{
				Row_Index = -1;
				Col_IndexY = -1;
				StartCoroutine(OnGameover());
				isGameover = true;
			}
		}
	}

	private bool IsClicked = false;
	/// <summary>
	/// Plays the game-over sequence: buttons are disabled, each tile spins and its value is added
	/// to m_Score at 0.1-second steps so the score counts up, then the high score is updated and
	/// the popup parts scale in one after another.
	/// </summary>
	private IEnumerator OnGameover()
	{
		m_ResetBtn.SetDisable(true);
		m_SoundBtn.SetDisable(true);

		SFX.Instance.AudioPlaySFX(1);
		BGSound.Instance.audio.volume = 0.7f;
		HintText.text = "No more moves left!!";
		StartCoroutine(ClearHintText());
		iTween.PunchScale(HintText.gameObject, iTween.Hash("amount", new Vector3(1.2f, 1.2f, 1f), "time", 1f));
		yield return new WaitForSeconds(1f);

		m_Score = 0;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				StartCoroutine(_Cells[i][j].RotateTile());
				m_Score += _Cells[i][j].GetData();
				yield return new WaitForSeconds(0.1f);
				_ScoreFont.text = "" + m_Score;
				_Cells[i][j].ClearData();
			}
		}

		yield return new WaitForSeconds(1.5f);


		iTween.ScaleTo(soundObj, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(RestartObj, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));
		iTween.ScaleTo(_GamePlayBestScore.gameObject, iTween.Hash("scale", new Vector3(0, 0, 1.0f), "time", 0.1f));

		// Saves only on a new record; for example a final score of 140 against a best of 120
		// stores 140.
		if (GS.PlayerProgress.HighScore < m_Score)
		{
			GS.PlayerProgress.HighScore = m_Score;
			GS.SavePlayerPreferences();
		}
		iTween.MoveTo(ScoreObj, iTween.Hash("position", new Vector3(0.0f, 3.86f, 0.0f), "time", 1f));

		BestScore.text = "Best: " + GS.PlayerProgress.HighScore;
		yield return new WaitForSeconds(1.5f);
		iTween.ScaleTo(GameOverTitle, iTween.Hash("scale", new Vector3(1f, 1.0f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(BestScoreParent, iTween.Hash("scale", new Vector3(1f, 1.0f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(HighScoreBtn, iTween.Hash("scale", new Vector3(1.74f, 1.74f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(RestartBtn, iTween.Hash("scale", new Vector3(2.4f, 2.4f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(ShareBtn, iTween.Hash("scale", new Vector3(1.74f, 1.74f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(NoadsBtn, iTween.Hash("scale", new Vector3(1.74f, 1.74f, 1.0f), "time", 1f));
		yield return new WaitForSeconds(1.5f);

		SwarmLeaderboard.submitScore(19489, m_Score);


		yield return new WaitForSeconds(1.5f);
		// When ads are enabled, a cached interstitial is shown if there is one, and another is
		// requested each time.
		if (GS.PlayerProgress.IsShowAds)
		{
		 if(Prime31.ChartboostAndroid.hasCachedInterstitial("Default"))
		 {
		Prime31.ChartboostAndroid.showInterstitial("Default");
		 } else {
		  Debug.Log("Chartboost not CachedInterstitial");
		}
		 Prime31.ChartboostAndroid.cacheInterstitial("Default");
		}

		// Counts game overs until the player has reviewed; every sixth one resets the count to 0
		// and asks for a review, so counts run 1 to 5 and then prompt.
		if (!GS.PlayerProgress.IsAleradyRevied)
		{
			GS.PlayerProgress.ReviewCount += 1;
			if (GS.PlayerProgress.ReviewCount % 6 == 0)
			{
				GS.PlayerProgress.ReviewCount = 0;
				GS.IsInReview = true;
				EtceteraAndroid.askForReviewNow("Do you like this game?", "Please rate us on app store as you like", false);
			}
			GS.SavePlayerPreferences();
		}
	}

	//Check Moves Left in the once completely filled grid
	private bool IsanyMovesLeft()
	{
		// Scans the grid in row-major order and records the first tile whose CanMerge is true.
		bool MovesRemaining = false;
		Row_Index = -1;
		Col_IndexY = -1;
		for (int i = 0; i < _Cells.Count; i++)
		{
			for (int j = 0; j < _Cells[i].Count; j++)
			{
				if (_Cells[i][j].CanMerge())
				{
					Row_Index = i;
					Col_IndexY = j;
					MovesRemaining = true;
					// Setting j past its row and i to the last row leaves both loops at once.
					j = _Cells[i].Count;
					i = _Cells.Count - 1;
				}
			}
		}
		return MovesRemaining;
	}

	/// <summary>
	/// Handles a cell newly under the pointer: an empty path starts with it; an unvisited cell is
	/// appended if CanSelectNext allows it; returning to the first cell trims the path back to that
	/// cell; returning to the second-to-last cell, when more than two are selected, removes the
	/// last one. Any other revisit leaves the path as it is.
	/// </summary>
	private void SelectObject(CellObj _obj)
	{
		if (_TempSelect.Count <= 0)//First Time
		{
			_TempSelect.Add(_obj);
			_PrevSelectObj = _obj;
			ShowSelectBorder(0, _obj);
			// The drag sound loops until Update stops it on release.
			if(SFX.Instance.audio.mute==false)
			{
				audio.clip = BlinkSounds[1];
				audio.loop = true;
				audio.Play();
			}
		}
		else if (!_TempSelect.Contains(_obj))
		{
			if (CanSelectNext(_PrevSelectObj, _obj))
			{
				_TempSelect.Add(_obj);
				_PrevSelectObj = _obj;
				ShowSelectBorder(MoveDir, _obj);
			}
		}
		else if (_obj == _TempSelect[0])
		{
			// Walks backwards from the end, so RemoveAt never shifts a cell that is still to be
			// visited.
			for (int i = (_TempSelect.Count - 1); i > 0; i--)
			{
				_TempSelect[i].DisableBorder();
				_TempSelect.RemoveAt(i);
			}
			_PrevSelectObj = _TempSelect[0];
			ShowSelectBorder(PreMoveDir, _TempSelect[0]);
		}
		else if (_TempSelect.Count > 2)
		{
			if (_obj != _TempSelect[_TempSelect.Count - 2])
			{
				return;
			}
			_TempSelect[_TempSelect.Count - 1].DisableBorder();
			_TempSelect.RemoveAt(_TempSelect.Count - 1);
			_PrevSelectObj = _obj;
			if (_TempSelect.Count > 1)
			{
				// Called only to recompute MoveDir from the new last pair of cells, which
				// ShowSelectBorder needs; its result is not needed since the pair was already
				// accepted.
				CanSelectNext(_TempSelect[_TempSelect.Count - 2], _obj);
				ShowSelectBorder(MoveDir, _TempSelect[_TempSelect.Count - 1]);
			}
			else
			{
				ShowSelectBorder(PreMoveDir, _TempSelect[0]);
			}
		}
		// GetScore also stores its result in val, which GetResultScore reads on release.
		SumScore = GetScore();
		if (SumScore != -1)
		{
			SetSumBorderColor(SumScore);
			_sumScore.text = "" + SumScore;
			_sumScore.characterSize = 0.12f;
			// Shrinks the label as the sum gets longer: one or two digits use 0.12, "123" uses
			// 0.1, "1234" uses 0.08 and five digits use 0.07.
			switch (_sumScore.text.Length)
			{
				case 3:
					_sumScore.characterSize = 0.1f;
					break;
				case 4:
					_sumScore.characterSize = 0.08f;
					break;
				case 5:
					_sumScore.characterSize = 0.07f;
					break;
				default:
					break;
			}
		}
		else
		{
			_sumScore.text = "" + 0;
		}
	}

	private int RowDiff = 0;
	private int ColDiff = 0;
	/// <summary>
	/// Accepts a step only to a same-colored cell whose cellName and Parent each differ by at most
	/// one, then rejects diagonals, so only orthogonal steps pass; on success it sets MoveDir and,
	/// for the path's first step, PreMoveDir.
	/// </summary>
	private bool CanSelectNext(CellObj PreObj, CellObj SelectObj)
	{
		RowDiff = 0;
		ColDiff = 0;
		RowDiff = PreObj.cellName - SelectObj.cellName;
		ColDiff = PreObj.Parent - SelectObj.Parent;
		if (RowDiff == 1 || RowDiff == -1 || RowDiff == 0)
		{
			if (ColDiff == 1 || ColDiff == -1 || ColDiff == 0)
			{
				if (_TempSelect.Count > 2 && PreObj.ColorId != SelectObj.ColorId)
				{
					return false;
				}
				if (SelectObj.ColorId != PreObj.ColorId)
				{
					return false;
				}

				int x1, x2, y1, y2, tx1, ty1;
				x1 = PreObj.Parent;
				y1 = PreObj.cellName;
				x2 = SelectObj.Parent;
				y2 = SelectObj.cellName;

				tx1 = x1 - x2;
				ty1 = x2 - x1;
				// tx1 and ty1 are negations of each other, so this rejects any step where both
				// Parent and cellName change; from Parent 1, cellName 2 to Parent 2, cellName 3 is
				// refused.
				if ((tx1 <= -1 && ty1 >= 1 && ((y1 - y2 <= -1 && y2 - y1 >= 1) || (y1 - y2 >= 1 && y2 - y1 <= -1)))
					|| (tx1 >= 1 && ty1 <= -1 && ((y1 - y2 <= -1 && y2 - y1 >= 1) || (y1 - y2 >= 1 && y2 - y1 <= -1))))
				{
					return false;
				}
				// MoveDir codes: 0 and 2 are a cellName step of +1 and -1 with Parent unchanged, 1
				// and 3 are a Parent step with cellName unchanged; ShowSelectBorder turns them into
				// border rotations.
				if ((x1 - x2 == 0) && (x2 - x1 == 0) && y1 - y2 <= -1 && y2 - y1 >= 1)
				{
					MoveDir = 0;

				}
				else if ((x1 - x2 <= -1) && (x2 - x1 >= 1) && (y1 - y2 == 0) && (y2 - y1 == 0))
				{
					MoveDir = 1;
				}
				else if ((x1 - x2 == 0) && (x2 - x1 == 0) && y1 - y2 >= 1 && y2 - y1 <= -1)
				{
					MoveDir = 2;

				}
				else if ((x1 - x2 >= -1) && (x2 - x1 <= -1) && (y1 - y2 == 0) && (y2 - y1 == 0))
				{
					MoveDir = 3;
				}

				// With one cell selected this is the first step, so its direction becomes the
				// reference that trimming back to the first cell restores.
				if (_TempSelect.Count == 1)
				{
					PreMoveDir = MoveDir;

				}
				if (PreMoveDir != MoveDir)
				{
					isDirChanged = true;
				}
				else
				{
					isDirChanged = false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks a color by the sum: 0–5, 6–10, 11–15 and 16–20 map to entries 0 to 3; above 20 the
	/// excess is taken modulo 15, so 27 gives 7 and entry 5, and 50 gives 0 and entry 4.
	/// </summary>
	private void SetSumBorderColor(int total)
	{
		int id = 0;
		if ((total >= 0) && (total <= 5))
		{
			id = 0;
		}
		else if ((total >= 6) && (total <= 10))
		{
			id = 1;
		}
		else if ((total >= 11) && (total <= 15))
		{
			id = 2;
		}
		else if ((total >= 16) && (total <= 20))
		{
			id = 3;
		}
		else
		{
			total = (total - 20) % 15;
			if ((total >= 0) && (total <= 5))
			{
				id = 4;
			}
			else if ((total >= 6) && (total <= 10))
			{
				id = 5;
			}
			else if ((total >= 11) && (total <= 16))
			{
				id = 6;
			}
		}
		SumBorder.renderer.material.color = _fontColList[id]._Normal;
	}
	private int val;
	/// <summary>
	/// Adds the values of the path's cells while each matches the first cell's color; a mismatch
	/// stops the loop and gives -1, and an empty path also gives -1.
	/// </summary>
	private int GetScore()
	{
		val = 0;
		if (_TempSelect.Count > 0)
		{
			for (int i = 0; i < _TempSelect.Count; i++)
			{
				if (_TempSelect[0].ColorId == _TempSelect[i].ColorId)
				{
					val += _TempSelect[i].GetData();
				}
				else
				{
					i = _TempSelect.Count;
					val = -1;
				}
			}
			return val;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Applies the merge on release: paths shorter than two or mixed in color are dropped; during
	/// the tutorial only the scripted move for the current HelpId is accepted; then all cells but
	/// the last are emptied and the last one shows the sum.
	/// </summary>
	private void GetResultScore()
	{
		if (_TempSelect.Count < 2 || val == -1)
		{
			if (GS.PlayerProgress.IsShowHelp)
			{
				HandAnim.renderer.enabled = true;
			}
			Reset();
			return;
		}

		// HelpId starts at 1 and only moves forward after an accepted merge, so any move other
		// than the scripted one simply clears the path and shows the hand again.
		if (GS.PlayerProgress.IsShowHelp)
		{
			switch (HelpId)
			{
				case 1:
					if (_TempSelect.Count < 4)
					{
						Reset();
						HandAnim.renderer.enabled = true;
						return;
					}
					else if ((_TempSelect[0].cellName != 1) || (_TempSelect[0].Parent != 0) || (_TempSelect[_TempSelect.Count - 1].cellName != 3))
					{
						Reset();
						HandAnim.renderer.enabled = true;
						return;
					}
					break;
				case 2:
					if (_TempSelect.Count < 3)
					{
						Reset();
						HandAnim.renderer.enabled = true;
						return;
					}
					else if (_TempSelect[0].cellName != 3 || _TempSelect[0].Parent != 3 || _TempSelect[_TempSelect.Count - 1].Parent != 1)
					{
						Reset();
						HandAnim.renderer.enabled = true;
						return;
					}
					break;
				case 4:
				case 5:
					if (_TempSelect[0].cellName != 1 || _TempSelect[1].cellName != 2 || _TempSelect[2].cellName != 3)
					{
						HandAnim.renderer.enabled = true;
						Reset();
						return;
					}
					break;
				case 6:
					if (_TempSelect[0].Parent != 1 || _TempSelect[1].Parent != 2 || _TempSelect[2].Parent != 3)
					{
						HandAnim.renderer.enabled = true;
						Reset();
						return;
					}
					break;
				case 7:
					if (_TempSelect.Count < 4)
					{
						if (GS.PlayerProgress.IsShowHelp)
						{
							HandAnim.renderer.enabled = true;
						}
						Reset();
						return;
					}
					else if (_TempSelect[0].Parent != 3 || _TempSelect[1].Parent != 3 || _TempSelect[2].Parent != 2 || _TempSelect[3].Parent != 1)
					{
						HandAnim.renderer.enabled = true;
						Reset();
						return;
					}
					break;
			}
		}
		// For a path of values 2, 4 and 6, the first two cells are emptied and the last shows 12.
		for (int i = 0; i < _TempSelect.Count - 1; i++)
		{
			_TempSelect[i].SetText(-1);
		}
		_TempSelect[_TempSelect.Count - 1].SetText(val);
		if (GS.PlayerProgress.IsShowHelp)
		{
			HandAnim.renderer.enabled = false;
			HelpId++;
			// After the first tutorial merge, WaitForShowMsg shows a message for 3 seconds before
			// step 2; later merges go straight to SetShowHelp, and the merge made at HelpId 3
			// raises it to 4, which ends the tutorial.
			if (HelpId == 2)
			{
				StartCoroutine(WaitForShowMsg());
			}
			else
			{
				HandAnim.renderer.enabled = false;
				SetShowHelp(HelpId);
			}
		}
			else
			{
				
				// The one-time tip tracks the first tile that reaches more than 50 and shows the
				// tip once that tile can merge again, then clears and saves the flag so it does
				// not return.
				if (GS.PlayerProgress.ISHelpmsgshown)
				{
					if (val > 50 && _HelpCell == null)
					{
						_HelpCell = _TempSelect[_TempSelect.Count - 1];
					}
					if (_HelpCell != null && _HelpCell.CanMerge())
					{

						HintText.text = "You can join\nany numbers of\nthe same color";
						StartCoroutine(ClearHintText());
						GS.PlayerProgress.ISHelpmsgshown = false;
						GS.SavePlayerPreferences();
					}
				}
		}
		// The first merge starts the idle-hint timer with a 10-second delay.
		if (!IsGameStarted)
		{
			LastClicktime = Time.timeSinceLevelLoad + 10f;
			IsGameStarted = true;
		}
		if (val <= 20)
		{
			SFX.Instance.AudioPlaySFX(4);
		}
		else
		{
			SFX.Instance.AudioPlaySFX(5);
		}
		Reset();

		// The score is the sum of all tile values after the merge, not only this merge's value;
		// during the tutorial it is not stored as the high score.
		int boardTotal = 0;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				boardTotal += _Cells[i][j].GetData();
			}
		}
		if (!GS.PlayerProgress.IsShowHelp && GS.PlayerProgress.HighScore < boardTotal)
		{
			GS.PlayerProgress.HighScore = boardTotal;
			GS.SavePlayerPreferences();

		}
		_GamePlayBestScore.text = "" + GS.PlayerProgress.HighScore;

		if (boardTotal != -1)
		{
			_ScoreFont.text = "" + boardTotal;
		}

	}


	/// <summary>
	/// Returns the color pair at index; an index outside the list throws rather than returning
	/// null.
	/// </summary>
	public FontColor GetFontColor(int index)
	{
		if (_fontColList[index] != null)
		{
			return _fontColList[index];
		}
		return null;
	}

	/// <summary>
	/// Shows the border of the cell just added to the path.
	/// </summary>
	private void ShowSelectBorder(int direction, CellObj NextCell)
	{
		// A single-cell path shows only the sum badge on that cell; from two cells on, the new
		// cell also gets a border flipped or rotated for MoveDir, and a direction of -1 adds no
		// border.
		if (_TempSelect.Count == 0)
			return;
		if (_TempSelect.Count < 2)
		{
			SumBorder.transform.parent = NextCell.transform;
			SumBorder.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

			SumBorder.transform.localPosition = new Vector3(0.75f, 0.8f, -5f);
			return;
		}
		LshapeBorder.SetActive(false);
		SumBorder.transform.parent = NextCell.transform;
		SumBorder.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		SumBorder.transform.localPosition = new Vector3(0.75f, 0.8f, -5f);
		switch (direction)
		{
			case 0://UP
				NextCell.ActiveBroder(new Vector3(-1f, 1f, 1f), 0f);
				break;
			case 1://Right
				NextCell.ActiveBroder(new Vector3(1f, 1f, 1f), 90f);
				break;
			case 2://Down
				NextCell.ActiveBroder(new Vector3(1f, 1f, 1f), 0f);
				break;
			case 3://Left
				NextCell.ActiveBroder(new Vector3(1f, 1f, 1f), 270f);
				break;
			default:
				break;
		}

	}

	/// <summary>
	/// Blinks every cell in the merge group of the tile that IsanyMovesLeft last found, and plays
	/// the hint sound unless effects are muted.
	/// </summary>
	private void ShowBlinkHelp()
	{
		for (int i = 0; i < _Cells[Row_Index][Col_IndexY].MergeCells.Count; i++)
		{
			_Cells[Row_Index][Col_IndexY].MergeCells[i].PlayAnimation();
		}
		if(SFX.Instance.audio.mute==false)
		{
			audio.clip = BlinkSounds[0];
			audio.loop = false;
			audio.Play();
		}
	}

	/// <summary>
	/// Sets the quit flag and saves progress before the application closes.
	/// </summary>
	private void OnApplicationQuit()
	{
		GS.PlayerProgress.isPlayerQuit = true;
		GS.SavePlayerPreferences();
	}

	/// <summary>
	/// Pulses tile [1][3] three times, about one second apart, starting 0.3 seconds in.
	/// </summary>
	private IEnumerator WaitForTileScale()
	{
		yield return new WaitForSeconds(0.3f);
		iTween.PunchScale(_Cells[1][3].gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.8f));
		yield return new WaitForSeconds(1f);
		iTween.PunchScale(_Cells[1][3].gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.8f));
		yield return new WaitForSeconds(1f);
		iTween.PunchScale(_Cells[1][3].gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.8f));
	}

	/// <summary>
	/// Switches off every collider so no moves can be made for the 3 seconds the message is shown,
	/// and shows the hand already in its step-2 place; SetShowHelp(2) then turns input back on for
	/// the three step-2 tiles only.
	/// </summary>
	private IEnumerator WaitForShowMsg()
	{
		HintText.text = "Each time you make\na combination a new\ntile will be formed";
		iTween.PunchScale(HintText.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.8f));
		HandAnim.renderer.enabled = false;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				_Cells[i][j].transform.GetComponent<MeshCollider>().enabled = false;
			}
		}
		HandAnim.transform.parent = _Cells[3][3].transform.parent.transform;
		HandAnim.transform.position =new Vector3(0f,0f,0f);
		HandAnim.SetBool("tut_03", false);
		HandAnim.SetBool("tut_04", true);
		StartCoroutine(WaitForTileScale());
		yield return new WaitForSeconds(3f);
		SetShowHelp(2);
	}
}
