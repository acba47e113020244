/*
 * One numbered cell of a board. Start reads two integer indices from the names of the object and
 * its parent, finds the border child and sets a value. SetText stores the number, shows it, sizes
 * the text and picks ColorId, the tile's color bucket. Once the game has started and help is off,
 * SetText writes the value to GS.PlayerProgress.cellArray[Parent][cellName] and saves. CanMerge
 * compares ColorId with the four neighbour fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellObj : MonoBehaviour
{
	void Start ()
	{	
		 InitPos = transform.localPosition;
		// Both names must be integer text, or int.Parse throws and Start stops, leaving border
		// unset.
		cellName = int.Parse(transform.gameObject.name);
		Parent = int.Parse(transform.parent.name);
		border = transform.FindChild("BorderParent");

		SetText(-1);
		border.gameObject.SetActive(false);
		DisableBorder();
		ColRat = 0;

		CellId = Parent.ToString() + cellName.ToString();
	}

	public void ResetPos()
	{
		transform.localPosition = InitPos;
	}

	public void SetText(int value = -1)
	{
		tmpData = 0;
		// Random.Range with int bounds excludes the upper one, so a random value is 1 to 9.
		if (value ==  -1)
			data = Random.Range(1, 10);
		else  
			data = value;

		_Glowfont.text = "" + data;

		if (data <= 10)
		{
			_Glowfont.color = new Color32(249, 249, 249, 255);
		}
		else
		{
			_Glowfont.color = new Color32(0, 0, 0, 255);
		}

		// SetFontColor sizes the font from the text length, so it must run after the text is set.
		SetFontColor();
		if(GameLogic.StartGame)
			iTween.PunchScale(gameObject,iTween.Hash("amount",new Vector3(0.1F,0.1F,1),"time",1f));

		if(!GS.PlayerProgress.IsShowHelp && GameLogic.StartGame)
			SaveCellData();
	}

	public void ClearData()
	{
		// -1 is the empty marker that GS.Start also fills the grid with on a first run.
		GS.PlayerProgress.cellArray[Parent][cellName] = -1;
		GS.SavePlayerPreferences(); 
	}

	public void SaveCellData()
	{
		GS.PlayerProgress.cellArray[Parent][cellName] = data;
		GS.SavePlayerPreferences(); 
	}

	public int GetSaveCellData()
	{
		return GS.PlayerProgress.cellArray[Parent][cellName];
	}

	public void PlayAnimation()
	{
		iTween.PunchScale(gameObject,iTween.Hash("amount",new Vector3(0.2F,0.2F,1),"time",1f));
	}

	public int GetData()
	{
		return data;
	}


	public IEnumerator RotateTile()
	{
		animation.Play();
		yield return new WaitForSeconds (0.8f);
		animation.Stop();
		border.localEulerAngles = new Vector3(0,0,0);
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(0,0,1),"time",1f));
	}

	public void ActiveBroder(Vector3 scale,float angle = 0)
	{
		border.gameObject.SetActive(true);
		border.localScale = scale;
		border.localEulerAngles = new Vector3(0,0,angle);
	}

	public void DisableBorder()
	{
		border.gameObject.SetActive(false);
	}

	void SetFontColor()
	{
		// For example 7 gives ColorId 1 and 18 gives 3; above 20, ColRat = (data - 20) % 15, so 37
		// gives 17 % 15 = 2 and ColorId 4, and 46 gives 11 and ColorId 6.
		if(data >= 0 && data <= 5)
		{
			ColorId = 0;
		}
		else if(data >= 6 && data <= 10)
		{
			ColorId = 1;
		}
		else if(data >= 11 && data <= 15)
		{
			ColorId = 2;
		}
		else if(data>= 16 && data <= 20)
		{
			ColorId = 3;
		}
		else 
		{
			ColRat = (data - 20) % 15;
			if (ColRat >= 0 && ColRat <= 5)
			{
				ColorId = 4;
			}
			else if ( ColRat >= 6 && ColRat <= 10)
			{
				ColorId = 5;
			}
			else if ( ColRat >= 11 && ColRat <= 15)
			{
				ColorId = 6;
			}
		}
		// Texts longer than four characters keep the previous size.
		switch (_Glowfont.text.Length) 
		{
		case 1:case 2:
			_Glowfont.characterSize = 0.18f;
			break;
		case 3:
			_Glowfont.characterSize = 0.14f;
			break;
		case 4:
			_Glowfont.characterSize = 0.1f;
			break;
		}
		if(GameLogic.m_GameLogic) 
		{
			// Both color lists are indexed by ColorId, which reaches 6, so each needs at least
			// seven entries.
			Tile.renderer.material.color = GameLogic.m_GameLogic._fontColList[ColorId]._Normal;
		}
		else 
		{
			Tile.renderer.material.color = Helpmanager.m_Helpmanager._fontColList[ColorId]._Normal;
		}
		
	}

	/// <summary>
	/// Left, right, top and bottom are tried in that order and the first neighbour with the same
	/// ColorId wins; MergeCells then holds this cell and that one, or stays empty.
	/// </summary>
	public bool CanMerge()
	{
		MergeCells = new List<CellObj>();
		canMerge = false;
		if(_LeftCell && !canMerge)
		{
			if(ColorId == _LeftCell.ColorId)
			{
				MergeCells.Add(this);
				MergeCells.Add(_LeftCell);
				canMerge = true;
			}
		}

		if(_RightCell && !canMerge)
		{
			if(ColorId == _RightCell.ColorId)
			{
				MergeCells.Add(this);
				MergeCells.Add(_RightCell);
				canMerge = true;
			}
		}

		if(_TopCell && !canMerge)
		{
			if(ColorId == _TopCell.ColorId)
			{
				MergeCells.Add(this);
				MergeCells.Add(_TopCell);
				canMerge = true;
			}
		}

		if(_BotCell && !canMerge)
		{
			if(ColorId == _BotCell.ColorId)
			{
				MergeCells.Add(this);
				MergeCells.Add(_BotCell);
				canMerge = true;
			}
		}
		return canMerge;
	}

	[HideInInspector]
	public int Parent;
	[HideInInspector]
	public int cellName;
	int data;
	public TextMesh _Glowfont;
	public Transform Tile;
	[HideInInspector]
	public int ColorId;

	int tmpColor;
	int tmpData;

	public CellObj _LeftCell,_RightCell,_TopCell,_BotCell;
	
	Transform border;

	[HideInInspector]
	public List<CellObj> MergeCells;
	Vector3 InitPos;
	bool canMerge;
	int ColRat;

	string CellId;

	int[] _RandomVal = new int[]{1, 0, 1, 1, 0, 1, 1, 0, 1, 1};
}
