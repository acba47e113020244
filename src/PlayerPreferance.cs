/*
 * The player's saved progress, serialized to XML by GS: coins, scores, counters, help, ad and
 * audio flags, removed tracks and the board grid. The constructor runs SetDefaults, which calls
 * ResetSttings and ResetLeaderbords first and then sets the rest, so each new instance starts with
 * 300 coins, ads shown, sound and music on at full volume, an empty grid and isFirstTime true.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public  class PlayerPreferance
{
	bool isReset;

	public  float AppVersion;
	public  float Coins;

	public  bool IsAleradyRated;
	public  bool IsAleradyRevied;

	public  bool isBonusDone;
	
	public  bool isGameKilled;

	public  int playerScore;
	public 	int HighScore;
	public  int LevelCount;
	public 	int ReviewCount;
	public	int GameOverCount;
	public	int GameStartCount;
	public	int CurrentTrack;
	public 	List<int> RemovedTracks;

	public	bool IsSwipeHelp;
	public	bool IsShowHelp;
	public	bool ISHelpmsgshown;
	public	bool ISPermissions;
	public	bool IsShowAds;
	public	bool IsSFX;
	public 	bool IsMusic;

	public	float SFXVolume;
	public	float MusicVolume;

	public	bool isPlayerQuit;

	/// <summary>
	/// Indexed [Parent][cellName] by CellObj; GS.Start fills it with four lists of four -1 values,
	/// the empty marker.
	/// </summary>
	public 	List<List<int>> cellArray;
	public  bool isFirstTime;

	public PlayerPreferance()
	{
		SetDefaults();
	}

	public void SetDefaults()
	{
		ISPermissions = false;
		ResetSttings();
		ResetLeaderbords();

		AppVersion = GS.APPLICATION_VERSION;
		IsAleradyRated = false;
		IsAleradyRevied = false;
		Coins = 300; 
		isBonusDone  = false;
		playerScore = 0;
		LevelCount=0;
		ReviewCount = 0;
		HighScore = 0;
		GameOverCount = 0;
		GameStartCount = 0;
		IsShowAds = true;
		isGameKilled = false;

		CurrentTrack = 0;

		ISHelpmsgshown = true;

		isPlayerQuit = false;

		isFirstTime = true;
	
		cellArray = new List<List<int>> ();

		RemovedTracks = new List<int>();
		if (isReset)
		{
			
		}
	}

	public void ResetSttings()
	{
		IsSFX = true;
		SFXVolume = 1;
		IsMusic = true;
		MusicVolume = 1;
		IsShowHelp = true;
		IsSwipeHelp = true;
	}

	public void ResetLeaderbords()
	{
		HighScore = 0;
		playerScore = 0;
	}
}
