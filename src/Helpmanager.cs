/*
 * Runs an interactive tutorial on a small board of six help cells laid out as two rows of three.
 * Start collects the cells and starts StartHelp. While the mouse is held, Update raycasts from the
 * HUD camera and passes each newly touched cell to SelectObject. SelectObject grows or trims the
 * chain in _TempSelect, checks each step with CanSelectNext, recomputes the sum with GetScore and
 * redraws borders with ShowSelectBorder. On release, GetResultScore checks the chain against the
 * current step and sets isSecondHelpSuccess. OnHelp, which runs when the button notification
 * arrives, advances helpIndex and is held back on steps 0 and 2 until that flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Helpmanager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static Helpmanager m_Helpmanager = null;
	private exSpriteFont[] fontObjs;
	private static Camera Cam;
	private RaycastHit buttonHit;
	private CellObj _selectObj;
	/// <summary>
	/// The cells picked during the current drag, in the order they were picked; cleared by Reset.
	/// </summary>
	private List<CellObj> _TempSelect;
	/// <summary>
	/// Two rows of three help cells: row 0 is shown for steps 0 and 1, row 1 for step 2.
	/// </summary>
	private List<List<CellObj>> _HelpCells;
	public GameObject HelpHud;
	
	[SerializeField]
	public List<FontColor> _fontColList;
	public TextMesh _sumScore;
	private int m_Score;
	private CellObj _PrevSelectObj;
	public exSpriteBorder mouseSelectBorder;
	public GameObject LshapeBorder;
	public Transform SumBorder;
	/// <summary>
	/// Direction of the latest step: 0 means same Parent with cellName rising, 1 means Parent
	/// rising, 2 means cellName falling, 3 means Parent falling, and -1 means nothing has been
	/// picked yet.
	/// </summary>
	private int MoveDir = -1;
	/// <summary>
	/// Direction of the first step of the chain. Any later step whose MoveDir differs from it sets
	/// isDirChanged, which switches the drawing to the L-shaped border.
	/// </summary>
	private int PreMoveDir = -1;
	private float Row_offSet;
	private float Column_offset;
	private float Angle;
	/// <summary>
	/// Border width per selected cell. It is 120 for a single cell and 153 or 160 for longer
	/// chains, depending on the axis.
	/// </summary>
	private float minBorderLength = 280f;
	/// <summary>
	/// Static and set once the intro animation has run; Update ignores input until then.
	/// </summary>
	public static bool StartGame = false;
	/// <summary>
	/// Cleared while a step is animating, so that both input in Update and button presses in OnHelp
	/// are ignored.
	/// </summary>
	private bool ShowNextHelp = true;
	private bool isDirChanged = false;
	private bool isSwipeHelp = false;
	
	private int SumScore=0;//Data Score;
	public TextMesh SumHelpContainer;

	public GameObject HandImage;
	public TextMesh HeaderTxt;
	public TextMesh BtnTxt;
	public TextMesh fotterTxt;
	private string sumString=string.Empty;
	public string[] HelpTxt;
	public string[] HeaderText;

	/// <summary>
	/// Tutorial step index into HeaderText and HelpTxt.
	/// </summary>
	private int helpIndex = 0;
	/// <summary>
	/// Set when the drag on step 0 or step 2 succeeds. OnHelp will not leave those steps until it
	/// is set.
	/// </summary>
	private bool isSecondHelpSuccess = false;
	
	private Animator _animBtn;
	private Animator HandAnim;
	
	public GameObject[] HighLetTxt;

	// Use this for initialization
	void Awake () 
	{	
		m_Helpmanager = this;
		// Rays for picking cells are cast from this camera, which is found by name.
		Cam = GameObject.Find("00_HUDCamera").GetComponent<Camera>();
	}
	
	void Start () 
	{	
		// The Animator sits on the button's parent object, next to the exSpriteBorder that OnHelp
		// resizes on the last step.
		_animBtn = BtnTxt.transform.parent.transform.GetComponent<Animator>();
		
		HandAnim = HandImage.GetComponent<Animator>();

		IxlaVel.Gaming.Engine.GameEngine.CurrentLayer = "Base";
		// Registers this object for "OnHelp" notifications, which drive step changes.
		NotificationCentre.Instance.AddObserver(this,"OnHelp");
		
		int Count=0;
		m_Score =0;
		 _TempSelect = new List<CellObj>();
		 _sumScore.text = "";
		 isDirChanged = false;
		 isSwipeHelp  = false;
		 isSecondHelpSuccess = false;
		 ShowNextHelp = true;
		helpIndex = 0;
		
		HeaderTxt.text = HeaderText[helpIndex];
		fotterTxt.text = HelpTxt[helpIndex];
		_HelpCells = new List<List<CellObj>>();
		
		List<CellObj> cellObjs = new List<CellObj>();
		
		// The order returned by GetComponentsInChildren decides the rows: the first three cells
		// become row 0 and the next three become row 1.
		CellObj[] helpCells = HelpHud.GetComponentsInChildren<CellObj>();
		Count = 0;	
		for(int i=0; i<2; i++)
		{
			cellObjs = new List<CellObj>();
		
			for(int j=0; j<3; j++)
			{
				cellObjs.Add(helpCells[Count]);
				if(Count < helpCells.Length)			
				Count++;
			}
			_HelpCells.Add(cellObjs);
		}
		
		// StartHelp reads _HelpCells, so it must start after the rows are filled.
		StartCoroutine(StartHelp());
		
		SumHelpContainer .transform.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// Toggles between 0 and 1 so that successive blink prompts alternate between the two clips.
	/// </summary>
	int BlinkSoundId;
	public AudioClip[] BlinkSounds;
	
	/// <summary>
	/// Waits two seconds and then makes the button blink, with a looping sound if SFX is not muted.
	/// Callers start it by name, because StopCoroutine with a string only stops coroutines started
	/// by name.
	/// </summary>
	IEnumerator WaitForBtnAnim()
	{
		yield return new WaitForSeconds(2);
		_animBtn.SetBool("IsAnim",true);
		if(!SFX.Instance.audio.mute)
		{	
			if(BlinkSoundId == 0)
			{
				audio.clip = BlinkSounds[0];
				BlinkSoundId = 1;
			}else
			{
				audio.clip = BlinkSounds[1];
				BlinkSoundId = 0;
			}
			audio.loop = true;
			audio.Play();
		}
	}
	
	
	
	/// <summary>
	/// Handles a button press. It first silences the prompt and plays a punch animation for half a
	/// second. After that it either moves to the next step or, once helpIndex is on the last
	/// header, saves progress and loads the game scene.
	/// </summary>
	IEnumerator OnHelp(ButtonEventArgs args)
	{
		audio.Stop();
		StopCoroutine("WaitForBtnAnim");
		 _animBtn.SetBool("IsAnim",false);
		
		iTween.PunchScale(args.Container, iTween.Hash("amount", new Vector3(0.5f,0.5f,0.5f), "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		
		// Ignored while a step is still animating.
		if(!ShowNextHelp)	
		yield break;
	
		// Steps 0 and 2 need a correct drag first. The nested ifs mean that only those two steps
		// check isSecondHelpSuccess.
		if(helpIndex == 2 || helpIndex == 0)
		if(!isSecondHelpSuccess)
		yield break;
		
		// With four headers, presses move through indices 1, 2 and 3. The next press after that,
		// taken on index 3, takes the else branch and loads GamePlay.
		if(helpIndex < HeaderText.Length -1)
		{
		helpIndex++;
		
		HeaderTxt.text = HeaderText[helpIndex];
		
		fotterTxt.text = HelpTxt[helpIndex];
		
		
		// Step 1 is text only: the hand and the first row are hidden, and the button prompt starts
		// again.
		if(helpIndex == 1)
		{	
			HandImage.SetActive(false);
			HighLetTxt[0].transform.parent.gameObject.SetActive(false);
			SumHelpContainer.transform.parent.gameObject.SetActive(false);
			fotterTxt.gameObject.transform.localPosition = new Vector3(0,1f,0);
			
			for(int i = 0; i < _HelpCells[0].Count; ++i)
			{
				iTween.ScaleTo(_HelpCells[0][i].gameObject, iTween.Hash("scale", new Vector3(0,0,1), "time", 0.1f));
			}
			StopCoroutine("WaitForBtnAnim");
			StartCoroutine("WaitForBtnAnim");
		}else
		if(helpIndex == 2)
		{	
			// Step 2 swaps row 0 for row 1 and clears the success flag, so that a second drag is
			// needed.
			fotterTxt.gameObject.transform.localPosition = new Vector3(0,2.25f,0);
			
			ShowNextHelp = false;
			SumHelpContainer.transform.parent.gameObject.SetActive(true);
			
			for(int i = 0; i < _HelpCells[0].Count; ++i)
			{
				iTween.ScaleTo(_HelpCells[0][i].gameObject, iTween.Hash("scale", new Vector3(0,0,1), "time", 0.1f));
			}
		
			isSecondHelpSuccess = false;
			
			for(int i = 0; i < _HelpCells[1].Count; ++i)
			{
				iTween.ScaleTo(_HelpCells[1][i].gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.5f,"easetype",iTween.EaseType.easeOutBounce));
			}
			 
			
			_HelpCells[1][0].SetText(0);
			_HelpCells[1][1].SetText(1);
			_HelpCells[1][2].SetText(1);
			
			
			
			

			// Input stays blocked for these two seconds while row 1 bounces in. After that the
			// swipe hint is shown.
			yield return new WaitForSeconds(2f);
			isSwipeHelp = true;
			ShowNextHelp = true;
			HandImage.SetActive(true);
			HandImage.renderer.enabled = true;
			HandAnim.SetBool("tut_01",false);
			HandAnim.SetBool("tut_02",true);
		}else
		if(helpIndex == 3)
		{	
			// Step 3 is text only again: row 1 and the hand are hidden.
			fotterTxt.gameObject.transform.localPosition = new Vector3(0,1f,0);
			HandImage.SetActive(false);
			SumHelpContainer.transform.parent.gameObject.SetActive(false);
			
			for(int i = 0; i < _HelpCells[1].Count; ++i)
			{
				iTween.ScaleTo(_HelpCells[1][i].gameObject, iTween.Hash("scale", new Vector3(0,0,1), "time", 0.1f));
			}
			
			HandImage.SetActive(false);
			StopCoroutine("WaitForBtnAnim");
			StartCoroutine("WaitForBtnAnim");
		}else
		{
			// Any later step turns the button into the final "Let's Play" button by resizing its
			// text and border.
			fotterTxt.gameObject.transform.localPosition = new Vector3(0,1f,0);
			
			fotterTxt.characterSize = 0.25f;
			fotterTxt.lineSpacing = 1.2f;
			BtnTxt.text = "Let's Play";
			BtnTxt.transform.localPosition = new Vector3(0,0.4f,0.3f);
			BtnTxt.characterSize = 0.25f;
			exSpriteBorder border = BtnTxt.transform.parent.GetComponent<exSpriteBorder>();
			border.width = 520f;
			border.height = 150f;
			border.transform.localPosition = new Vector3(0.2f,-6.8f,0);
			border.Commit();
			
			StopCoroutine("WaitForBtnAnim");
			StartCoroutine("WaitForBtnAnim");
		}

		
	}else
	{
		// Clears the swipe-help progress flag and saves it before the game scene loads.
		GS.PlayerProgress.IsSwipeHelp = false;
		GS.SavePlayerPreferences();
		Application.LoadLevel("GamePlay");
	}
	
	}
	
	/// <summary>
	/// Intro for step 0. It blocks input, bounces in row 0 with each cell set to 1, and shows the
	/// first hand hint after one second. Input is enabled half a second later.
	/// </summary>
	IEnumerator StartHelp()
	{
		ShowNextHelp = false;
		HeaderTxt.text = HeaderText[helpIndex];
		fotterTxt.text = HelpTxt[helpIndex];
		
		for(int i = 0; i < _HelpCells[0].Count; ++i)
		{
			iTween.ScaleTo(_HelpCells[0][i].gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.5f,"easetype",iTween.EaseType.easeOutBounce));
			_HelpCells[0][i].SetText(1);
		}
		
		yield return new WaitForSeconds(1f);
		HandImage.SetActive(true);
		HandAnim.SetBool("tut_01",true);
		
		
		// Static flag that opens Update's input handling.
		StartGame = true;
		yield return new WaitForSeconds(0.5f);
		
		ShowNextHelp = true;
	}
	
	IEnumerator StartSecondHelp()
	{		
		for(int i = 0; i < 2; ++i)
		{
			for(int j = 0; j < 3; ++j)
			{
				iTween.ScaleTo(_HelpCells[i][j].gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.1f));
			}
		}	
		
		_HelpCells[0][0].transform.parent.transform.localPosition = new Vector3(0f,0f,0f);
		
		yield return new WaitForSeconds(0.2f);
	}
	// Update is called once per frame
	void Update () {
		// Input is read only after the intro and outside step transitions.
		if(StartGame && ShowNextHelp)
		{
		if(Input.GetMouseButton (0))
		{
			// Touching the board cancels a pending or running button blink and its sound.
			if(_animBtn.GetBool("IsAnim"))
			{
				_animBtn.SetBool("IsAnim",false);
				StopCoroutine("WaitForBtnAnim");
				audio.Stop();
			}
			// Casts a ray from the HUD camera, up to 200 units, through the mouse position.
			if(Physics.Raycast(Cam.ScreenPointToRay(Input.mousePosition), out buttonHit,200))
			{
				_selectObj = buttonHit.transform.GetComponent<CellObj>();
				// Checking against _PrevSelectObj stops the cell under a held finger from being
				// processed again on every frame.
				if(_selectObj != null && _PrevSelectObj != _selectObj)
				{	
					HandImage.renderer.enabled = false;
					SelectObject(_selectObj);
				}
			}
		}
		
		// Releasing the mouse ends the chain and scores it.
		if(Input.GetMouseButtonUp (0))
		{
			GetResultScore();
		}
		
		}
	}
	
	/// <summary>
	/// Adds a cell to the chain, or trims the chain back, and then refreshes the sum label and its
	/// colour. Touching the first cell again cuts the chain back to that cell alone. Touching the
	/// second-to-last cell removes the last one. Touching any other cell already in the chain does
	/// nothing.
	/// </summary>
	private void SelectObject(CellObj _obj)
	{ 
		if(_TempSelect.Count>0)
		{	
			// A new cell is added only if CanSelectNext accepts it against the previous cell. That
			// call also updates MoveDir for the border.
			if(!_TempSelect.Contains (_obj))
			{
				if(CanSelectNext(_PrevSelectObj,_obj))
				{
					_TempSelect.Add (_obj);
					_PrevSelectObj = _obj;
					ShowSelectBorder(MoveDir,_obj);
					SFX.Instance.AudioPlaySFX(3);
				}
				
			}else
			{
				if(_obj == _TempSelect[0])
				{
					// Runs backwards down to index 1, so index 0 stays and RemoveAt never shifts
					// items that have not been visited yet.
					for(int i =_TempSelect.Count-1; i> 0; i--)
					{
						_TempSelect[i].DisableBorder();
						_TempSelect.RemoveAt(i);
					}
					
					_PrevSelectObj = _TempSelect[0];
					ShowSelectBorder(PreMoveDir,_TempSelect[0]);
				}else
				if(_TempSelect.Count> 2)
				{
					if(_obj == _TempSelect[_TempSelect.Count-2])
					{
						_TempSelect[_TempSelect.Count-1].DisableBorder();
						_TempSelect.RemoveAt(_TempSelect.Count-1);
						_PrevSelectObj = _obj;
						
						
					
						
						// The boolean result is ignored here. The call is only made to recompute
						// MoveDir and isDirChanged for the shortened chain.
						if(_TempSelect.Count > 1)
						{
							CanSelectNext(_TempSelect[_TempSelect.Count-2],_obj);
							ShowSelectBorder(MoveDir,_TempSelect[_TempSelect.Count-1]);
						}else
						{
							ShowSelectBorder(PreMoveDir,_TempSelect[0]);
						}
						
					}else
						return;
				}		
			}
		}else
		{
			// The first cell starts the chain and draws its border with direction 0.
			_TempSelect.Add (_obj);
			_PrevSelectObj = _obj;
			ShowSelectBorder(0,_obj);
			SFX.Instance.AudioPlaySFX(3);
		}
			
		
		// GetScore returns -1 when the chain is invalid. In that case the label shows 0 and the
		// border colour is left unchanged.
		SumScore = GetScore();
		if(SumScore != -1)
		{
			SetSumBorderColor(SumScore);
			_sumScore.text = ""+SumScore;
			_sumScore.characterSize = 0.18f;
			
			// Sums with three or more digits get a smaller font so that they fit.
			if(_sumScore.text.Length > 2)
				_sumScore.characterSize = 0.12f;
		}else
		{
			_sumScore.text = ""+0;
		}
			
	}
	
	/// <summary>
	/// Decides whether SelectObj may follow PreObj, and as a side effect sets MoveDir, PreMoveDir
	/// and isDirChanged. A chain of cells with data 0 or 1 stops at three cells, and cells with
	/// data 0 or 1 are never mixed with other cells.
	/// </summary>
	private bool CanSelectNext(CellObj PreObj,CellObj SelectObj)
	{
		if(_TempSelect.Count >2)
		{
			if(SelectObj.GetData() == 0 || SelectObj.GetData() == 1)
			{
				return false;
			}
		}
		
		// Parent and cellName act as the two grid axes: Parent changes along one axis and cellName
		// along the other.
		int PreParent = PreObj.Parent;
		int PreName = PreObj.cellName;
		int CurParent = SelectObj.Parent;
		int CurName = SelectObj.cellName;
		
		// RState is always -LState and DownState is always -UpState, so each pair only encodes the
		// sign of a difference.
		int LState = PreParent - CurParent;
		int RState = CurParent - PreParent;
		int UpState = PreName - CurName;
		int DownState = CurName - PreName;
	
	
		
		// A move is diagonal when both axes change. Diagonal moves are rejected before MoveDir is
		// touched.
		if((LState <= -1 && RState >=1 && ((UpState <= -1 && DownState >= 1) || (UpState>=1 && DownState<=-1))) || (LState >= 1 && RState <= -1 && ((UpState <= -1 && DownState >= 1) || (UpState>=1 && DownState<=-1))))//  + OR -1 and Diaconal
		{
		 return false;
		}else
		{
			
		// Only the signs are checked, so going from cellName 0 to 2 on the same Parent also gives
		// MoveDir 0.
		if(LState == 0 && RState == 0 && UpState <= -1 && DownState >= 1)
		{
			MoveDir = 0;
		}else
		if((LState <= -1 && RState >= 1 && UpState == 0 && DownState == 0))
		{
			MoveDir = 1;
		}else
		if(LState == 0 && RState == 0 && UpState >= 1 && DownState <= -1)
		{
			MoveDir = 2;
		}else
		if(LState >= -1 && RState <= -1 && UpState == 0 && DownState == 0)
		{
			// RState <= -1 already forces LState >= 1, so this case is Parent falling with
			// cellName unchanged.
			MoveDir = 3;
		}
		
		// With one cell already picked, this is the first step, so its direction becomes the
		// reference for later steps.
		if(_TempSelect.Count == 1)
		{
			PreMoveDir = MoveDir;
		}
		
		if(PreMoveDir != MoveDir)
		{
			isDirChanged = true;
			
		}else
		{
			isDirChanged = false;
		}
		
		}
		
		
		// Enforces that 0/1 cells only link to 0/1 cells, and other cells only link to other
		// cells.
		if(PreObj.GetData() == 0 ||  PreObj.GetData() == 1)
		{
			if(SelectObj.GetData() != 0 && SelectObj.GetData() != 1)
			{
				return false;
			}
		}else
		{
			if(SelectObj.GetData() == 0 || SelectObj.GetData() == 1)
			{
				return false;
			}
		}
		
		
		
		return true;
	}
	
	/// <summary>
	/// Maps the sum to an index in _fontColList. Sums 0 to 1 use index 0 and sums 2 to 9 use index
	/// 1. From 10 upward, bands of ten cycle through indices 2 to 6 every 50. For example, 37
	/// becomes 27 and index 4, and 75 becomes 65 % 50 = 15 and index 3.
	/// </summary>
	private void SetSumBorderColor(int total)
	{
		int Index = 0;
		
		if(total >=0 && total <=1)
		{	
			Index = 0;
		}else
		if(total >=2 && total <=9)
		{
			Index = 1;
		}else
		{
			total = (total - 10)%50;
			if(total >= 0 && total < 10)
			{
				Index = 2;	
			}else
			if(total >= 10 && total < 20)
			{
				Index = 3;
			}else
			if(total >= 20 && total < 30)
			{
				Index = 4;
			}else
			if(total >= 30 && total < 40)
			{
				Index = 5;
			}else
			if(total >= 40 && total < 50)
			{
				Index = 6;
			}
		}
		
		SumBorder.renderer.material.color = _fontColList[Index]._Normal;
	
		
	}
	
	/// <summary>
	/// The last value computed by GetScore. GetResultScore reads it after the mouse is released.
	/// </summary>
	private int val ;
	
	/// <summary>
	/// Builds the chain's sum and its "a+b+c" text for SumHelpContainer. Chains starting on a 0/1
	/// cell get positional scoring; other chains add up their data while all cells share the first
	/// cell's ColorId.
	/// </summary>
	private int GetScore()
	{
		val = 0;
		sumString = string.Empty;
		SumHelpContainer.text = string.Empty;
		
		if(_TempSelect.Count > 0)
		{
			if(_TempSelect[0].GetData() == 0 || _TempSelect[0].GetData() == 1)
			{
				// A 0/1 chain longer than three cells is invalid.
				if(_TempSelect.Count > 3)
				{
					val = -1;
					return val;
				}
				
				for(int i=0;i<_TempSelect.Count;i++)
				{
					if(_TempSelect[i].GetData() == 0)
					{
						val += 0;
						sumString = sumString + 0+"+";
					}else
					if(_TempSelect[i].GetData() == 1)
					{
						// A 1 in first place scores 4. Later 1s score 2/i in integer division, so
						// 2 at index 1 and 1 at index 2. For example, data 1,1,1 gives "4+2+1" = 7
						// and data 0,1,1 gives "0+2+1" = 3.
						if(i == 0)
						{
							val += 4;	
							sumString = sumString + 4+"+";
						}else
						{
							val += (2/i);
							sumString = sumString +(2/i)+"+";
						}
					}else
						val = -1;			
				}
			
			}else
			{
				for(int i=0; i < _TempSelect.Count; ++i)
				{
					if(_TempSelect[0].ColorId == _TempSelect[i].ColorId)
					{
						val += _TempSelect[i].GetData();
						sumString = sumString + _TempSelect[i].GetData()+"+";
					}else
					{
						// Setting i to Count ends the loop on the first cell whose colour differs.
						// The whole chain then scores -1.
						i = _TempSelect.Count;
						val = -1;
					}			
				}
			}
			
			
			// Removes the trailing "+" before the text is shown.
			if(sumString.Length > 1)
			{
				sumString = sumString.Substring(0,sumString.Length-1);
				SumHelpContainer.text = sumString;
			}
			
			return val;
		}
			
		else
			return -1;
	}
	
	/// <summary>
	/// Ends a drag. It detaches the stretched border from its cell, and parents SumBorder under it
	/// so that hiding the border hides the sum too. It also clears the direction state and unmarks
	/// every picked cell.
	/// </summary>
	private void Reset()
	{
		mouseSelectBorder.transform.parent = null;
		SumBorder.parent = mouseSelectBorder.transform;
		SumBorder.localPosition = new Vector3(0,0,0);
		mouseSelectBorder.gameObject.SetActive(false);
		LshapeBorder.SetActive(false);
		MoveDir = -1;
		PreMoveDir = -1;
		_PrevSelectObj = null;
		isDirChanged = false;
		
		for(int i=0; i<_TempSelect.Count; i++)
		{
			_TempSelect[i].DisableBorder();
		}
		_TempSelect.Clear();
		
		SumHelpContainer.text = "";
		
	}
	
	/// <summary>
	/// Scores a finished drag. Chains that are too short or invalid, and two-cell chains starting
	/// on a 0/1 cell, are discarded and the hand hint is shown again. On steps 0 and 2 the chain
	/// must be the cells named 0, 1 and 2 in order.
	/// </summary>
	private void GetResultScore()
	{
		// Reads val from the last GetScore call, so a chain that went invalid during the drag is
		// rejected here.
		if(_TempSelect.Count < 2 || val == -1)
		{
			if(helpIndex == 0 && !isSecondHelpSuccess)
			{
				HandImage.renderer.enabled = true;
				HandAnim.SetBool("tut_01",true);
			}
			
			if(isSwipeHelp && !isSecondHelpSuccess && helpIndex == 2)
			{
				HandImage.renderer.enabled = true;
				HandAnim.SetBool("tut_02",true);
			}
			
			Reset();
			return;
		}
		
		if(_TempSelect.Count < 3)
		{
			if(isSwipeHelp && !isSecondHelpSuccess)
			{
				HandImage.renderer.enabled = true;
				if(helpIndex == 0)
				{
					HandAnim.SetBool("tut_01",true);
					
				}
				if(helpIndex == 2)
				{
					HandAnim.SetBool("tut_02",true);
				}
			}
			
			if(_TempSelect[0].GetData() == 0 ||_TempSelect[0].GetData() == 1)
			{
				Reset();
				return;
			}
		}
		
		if(helpIndex == 0)
		{
			// Only the exact order 0, 1, 2 counts as a success. It restarts the button prompt and
			// sets isSecondHelpSuccess, which allows OnHelp to advance.
			if(_TempSelect[0].cellName != 0 || _TempSelect[1].cellName != 1 || _TempSelect[2].cellName != 2)
			{
				HandImage.renderer.enabled = true;
				HandAnim.SetBool("tut_01",true);
				Reset();
				return;
			}else
			{
			StopCoroutine("WaitForBtnAnim");
			StartCoroutine("WaitForBtnAnim");
			}
			
			
			
			isSecondHelpSuccess = true;
			
		}else
		if(helpIndex == 2)
		{
			if(_TempSelect[0].cellName != 0 || _TempSelect[1].cellName != 1 || _TempSelect[2].cellName != 2)
			{
				HandImage.renderer.enabled = true;
				HandAnim.SetBool("tut_02",true);
				Reset();
				return;
			}else
			{	
			StopCoroutine("WaitForBtnAnim");
			StartCoroutine("WaitForBtnAnim");
			}
			
			isSecondHelpSuccess = true;
		}
		
		// Combines the chain: every cell except the last is set to 0 and the last is given the
		// sum. For example, summing 1, 2 and 3 leaves 0, 0 and 6.
		for(int i=0;i<_TempSelect.Count-1;i++)
		{
			_TempSelect[i].SetText(0);
		}
		
		_TempSelect[_TempSelect.Count-1].SetText(val);
		
		Reset();
	}
	
	public FontColor GetFontColor(int index)
	{
		if(_fontColList[index] != null)
			return _fontColList[index];
		else
			return null;
		
	}
	
	/// <summary>
	/// Draws the selection outline after each change. A single non-0/1 cell only moves the sum
	/// badge onto itself. A 0/1 chain gets one border, anchored to its first cell and stretched by
	/// count. Other chains call ActiveBroder on the newest cell with a flip and an angle for each
	/// direction.
	/// </summary>
	private void ShowSelectBorder(int direction, CellObj NextCell)
	{
		if(_TempSelect.Count == 0)
			return;
		
		// Every later branch also moves SumBorder onto NextCell, so the sum badge follows the
		// newest cell.
		if(_TempSelect.Count < 2 && NextCell.GetData() != 0 && NextCell.GetData() != 1)//single Cell sum Border
		{	
			SumBorder.parent = NextCell.transform;
			SumBorder.localEulerAngles = new Vector3(0,0,0f);
			SumBorder.localPosition = new Vector3(0.15f,0.6f,-5);
			return;
		}else
		{
			LshapeBorder.SetActive(false);
			int count = _TempSelect.Count;
			SumBorder.parent = NextCell.transform;
			SumBorder.localEulerAngles = new Vector3(0,0,0f);
			SumBorder.localPosition = new Vector3(0.15f,0.6f,-5);
		if(_TempSelect[0].GetData() == 0 || _TempSelect[0].GetData() == 1)
		{	
		switch(direction)
			{
			case 0:
				Row_offSet = -0.6f;
				Column_offset = -0.04f;
				Angle = 180f;
				
				// The width grows with the chain length: three cells in a column give 153 * 3 =
				// 459.
				if(count > 1)
					minBorderLength = 153f;
				else
					minBorderLength = 120f;

				if(_TempSelect[0].gameObject != null)
				{	
					mouseSelectBorder.gameObject.SetActive(true);
					mouseSelectBorder.transform.parent = _TempSelect[0].transform;
					mouseSelectBorder.transform.position = new Vector3(0,0,0);
					mouseSelectBorder.transform.localPosition = new Vector3(Row_offSet,Column_offset,-1f);	
					mouseSelectBorder.width = minBorderLength*count;
					mouseSelectBorder.transform.localEulerAngles = new Vector3(0,180f,Angle);					
					mouseSelectBorder.Commit();
					
					LshapeBorder.SetActive(false);
					
					// Once a chain of more than two cells turns a corner, the straight border is
					// hidden and the L-shaped one is shown. PreMoveDir decides which way it is
					// mirrored.
					if(count > 2 && isDirChanged)
					{
						LshapeBorder.SetActive(true);
						mouseSelectBorder.gameObject.SetActive(false);
						LshapeBorder.transform.parent = _TempSelect[0].transform;	
						
						if(PreMoveDir == 1)
						{
							LshapeBorder.transform.localPosition = new Vector3(Row_offSet,0.66f,-1f);
							LshapeBorder.transform.localScale = new Vector3(1,-1,1);
						}else
						{
							LshapeBorder.transform.localPosition = new Vector3(Row_offSet,-0.66f,-1f);
							LshapeBorder.transform.localScale = new Vector3(1,1,1);
						}
						
						
						
						LshapeBorder.transform.localEulerAngles = new Vector3(0f,0,0);	
					}
				}
				break;
			case 1:
				Row_offSet = 0.1f;
				Column_offset = 0.62f;
				Angle = -90f;
				
				if(count > 1)
					minBorderLength = 160f;
				else
					minBorderLength = 120f;
				
				if(_TempSelect[0].gameObject != null)
				{	
					mouseSelectBorder.gameObject.SetActive(true);
					mouseSelectBorder.transform.parent = _TempSelect[0].transform;
					mouseSelectBorder.transform.position = new Vector3(0,0,0);
					mouseSelectBorder.transform.localPosition = new Vector3(Row_offSet,Column_offset,-1f);
					mouseSelectBorder.width = minBorderLength*count;
					mouseSelectBorder.transform.localEulerAngles = new Vector3(0f,180f,Angle);
					mouseSelectBorder.Commit();
					
					LshapeBorder.SetActive(false);
					
					if(count>2 && isDirChanged)
					{
						LshapeBorder.SetActive(true);
						mouseSelectBorder.gameObject.SetActive(false);
						LshapeBorder.transform.parent = _TempSelect[0].transform;
						mouseSelectBorder.transform.position = new Vector3(0,0,0);
						LshapeBorder.transform.localPosition = new Vector3(-0.44f,0.66f,-1);
						LshapeBorder.transform.localEulerAngles = new Vector3(0,0,270f);
						if(PreMoveDir == 0)
						{
							LshapeBorder.transform.localPosition = new Vector3(-0.44f,0.66f,-1);
							LshapeBorder.transform.localScale = new Vector3(1,1,1);
						}else
						{
							LshapeBorder.transform.localPosition = new Vector3(0.65f,0.66f,-1);
							LshapeBorder.transform.localScale = new Vector3(1,-1,1);
						}
					}
				}
				break;
			case 2:
				Row_offSet = 0.65f;
				Column_offset = -0.04f;
				Angle = 0;
				
				if(count > 1)
					minBorderLength = 153f;
				else
					minBorderLength = 120f;
				
				if(_TempSelect[0].gameObject != null)
				{	
					mouseSelectBorder.gameObject.SetActive(true);
					mouseSelectBorder.transform.parent = _TempSelect[0].transform;
					mouseSelectBorder.transform.localPosition = new Vector3(0,0,0);
					mouseSelectBorder.transform.localPosition = new Vector3(Row_offSet,Column_offset,-1f);	
					mouseSelectBorder.width = minBorderLength*count;
					mouseSelectBorder.transform.localEulerAngles = new Vector3(0f,180f,Angle);
					mouseSelectBorder.Commit();
					
					LshapeBorder.SetActive(false);
					
					if(count>2 && isDirChanged)
					{
						LshapeBorder.SetActive(true);
						mouseSelectBorder.gameObject.SetActive(false);						
						LshapeBorder.transform.parent = _TempSelect[0].transform;	
						
						if(PreMoveDir == 1)
						{
							LshapeBorder.transform.localPosition = new Vector3(0.8f,0.5f,-1f);
							LshapeBorder.transform.localScale = new Vector3(-1,-1,1);
						}else
						{
							LshapeBorder.transform.localPosition = new Vector3(Row_offSet,-0.56f,-1f);
							LshapeBorder.transform.localScale = new Vector3(-1,1,1);
						}
						
						LshapeBorder.transform.localEulerAngles = new Vector3(0f,0,0);
					}
				}
				break;
			
			case 3:
				Row_offSet = 0.1f;
				Column_offset = -0.75f;
				Angle = 90;
				
				if(count > 1)
					minBorderLength = 160f;
				else
					minBorderLength = 120f;
				
				if(_TempSelect[0].gameObject != null)
				{
					mouseSelectBorder.gameObject.SetActive(true);
					mouseSelectBorder.transform.parent = _TempSelect[0].transform;
					mouseSelectBorder.transform.position = new Vector3(0,0,0);
					mouseSelectBorder.transform.localPosition = new Vector3(Row_offSet,Column_offset,-1f);
					mouseSelectBorder.width = minBorderLength * count;
					mouseSelectBorder.transform.localEulerAngles = new Vector3(0f,180f,Angle);
					mouseSelectBorder.Commit();
					
					LshapeBorder.SetActive(false);
		
					if(count>2 && isDirChanged)
					{
						LshapeBorder.SetActive(true);
						mouseSelectBorder.gameObject.SetActive(false);
						LshapeBorder.transform.parent = _TempSelect[0].transform;
						LshapeBorder.transform.localPosition = new Vector3(-0.55f,-0.66f,-1);
						
						
						if(PreMoveDir == 0)
						{
							LshapeBorder.transform.localPosition = new Vector3(-0.5f,-0.8f,-1f);
							LshapeBorder.transform.localEulerAngles = new Vector3(0,0,90f);
							LshapeBorder.transform.localScale = new Vector3(1,-1,1);
						}else
						{
							LshapeBorder.transform.localPosition = new Vector3(0.88f,-0.66f,-1);
							LshapeBorder.transform.localEulerAngles = new Vector3(0,0,270f);
							LshapeBorder.transform.localScale = new Vector3(-1,-1,1);
						}
					}
				}
				break;				
			}
			
		}else
		{
			// The cases map directions to flip and rotation: 0 is flipped on x, 1 is rotated 90°,
			// 2 is unrotated and 3 is rotated 270°.
			switch(direction)
			{
			case 0:
				NextCell.ActiveBroder(new Vector3(-1,1,1),0f);
				break;
				
			case 1:
				NextCell.ActiveBroder(new Vector3(1,1,1), 90f);
				break;
			
			case 2:
				NextCell.ActiveBroder(new Vector3(1,1,1), 0f);
				
				break;
			
			case 3:
				NextCell.ActiveBroder(new Vector3(1,1,1), 270f);
				break;
			}
		}
		}
	}
	
}
