/*
 * Keeps the game's shared state in static fields and persists the player's progress. Awake
 * registers the notifications it observes, keeps its object across scene loads and copies the
 * encryption settings into statics. Start then hides the progress indicator, loads progress,
 * brings its version up to date, seeds an empty 4×4 board on a first run, saves unless loading
 * threw, and loads the wait scene with GamePlay as the next scene. Saving serializes
 * PlayerProgress to XML, optionally encrypts it and stores it under "GUEST"; loading runs the same
 * steps in reverse. Image entries come from a tab-separated resource, with a working copy that
 * entries are removed from.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class GS : MonoBehaviour
{
	/// <summary>
	/// STATICS VARS
	/// </summary>
	public static PlayerPreferance PlayerProgress = new PlayerPreferance();
	public static GameStatus GamePlayStatus = GameStatus.None;
	public static GameStatus lastGamePlayStatus = GameStatus.None;

	public static string NextScene = string.Empty;

	public static readonly string[] GameEndMessage = {
		""
	};

	/// <summary>
	/// VARS
	/// </summary>
	public const float APPLICATION_VERSION = 1.0f;
	public const string APPLICATION_URL = "https://goo.gl/TB1I8G";
	public const string APPLICATION_NAME = "I Hate Maths";
	public const string SHARETEXT = "It's common that many people hate math, but now a days you can play \"I Hate Maths\" and take out your anger.";
	public const string APPFBIMAGEURL = "https://goo.gl/Of0FgZ";
	public const string FEEDBACK_EMAIL = "feedback@mail.example";

	public static bool IsEncrypt = false;

	// Set when a save was found but could not be read, so Start doesn't save the defaults over it.
	private static bool isLoadFailed;

	public static bool IsTicking = false;
	private static GS instance;

	private string[] highscore;
	private float gametime;
	private string gametimedata;

	public static string SecurityKey;
	public static int Score;

	public static int PointsForCoin = 10,
					  CoinsOnPoints = 1,
					  PointSinceLastCoin = 0;

	public static int StopCost = 100,
					  StopTime = 5;

	public static int CountDownValue = 15;
	
	public static Bounds gameAreaBounds = new Bounds(-2.04f,-7.14f,6.12f,2.04f);
	public static float TileWidth2 = 2.04f;
	public static float GenPosY = -8.1975f;

	public Transform SoundControlers;
	//***** IN APP PURCHNASE IDS ****//
	public static string[] InAppsID = {"removeads.maths"};

	private static GameObject progressBar;
	private static GameObject progressIndicator;

	public static bool IsInReview;

	public static string LastLayer;

	public bool IsEncryptDataFile = false;
	public string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
	
	/// <summary>
	/// Returns the component stored by Awake; if there is none yet, it creates a GameObject named
	/// GS and adds the component, whose Awake also sets instance and registers the observers.
	/// </summary>
	public static GS Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameObject("GS").AddComponent<GS>();
			}
			
			return GS.instance;
		}
	}

	void Awake()
	{
		GS.GamePlayStatus = GameStatus.Open;
		// LoadPlayerPreferences posts LoadDefaultData when no readable save is found; the
		// LoadDefaultData method below replaces PlayerProgress with defaults.
		NotificationCentre.Instance.AddObserver(this, "LoadLocalSettings");
		NotificationCentre.Instance.AddObserver(this, "ShareGame");
		NotificationCentre.Instance.AddObserver(this, "ShareScore");
		NotificationCentre.Instance.AddObserver(this, "Chalange");
		NotificationCentre.Instance.AddObserver(this, "LoadDefaultData");
		NotificationCentre.Instance.AddObserver(this, "UserPrefrenceLoaded");
		NotificationCentre.Instance.AddObserver(this, "ShowLeaderboard");
		NotificationCentre.Instance.AddObserver(this, "AdsAward");
		NotificationCentre.Instance.AddObserver(this, "FreeCoins");
		NotificationCentre.Instance.AddObserver(this, "FreeCoinsFail");

		instance = this;
		DontDestroyOnLoad(gameObject);
		// Static save and load read these copies, so calls made before this Awake run with
		// IsEncrypt false and SecurityKey unset.
		IsEncrypt = IsEncryptDataFile;
		SecurityKey = EncryptionKey;
	}

	void Start ()
	{
		// If these paths are not found, ProgressIndicator throws a null reference on the next
		// line.
		progressBar 	  = GameObject.Find("00_ScriptObject_S0/ProgressIndicator");
		progressIndicator = GameObject.Find("00_ScriptObject_S0/ProgressIndicator/Progress");
		ProgressIndicator(false);

		LoadPlayerPreferences();

		SoundTracks = new List<int>();
		for (int i = 0 ; i < 9 ; ++i)
		{
			SoundTracks.Add(i);
		}

		if (PlayerProgress.AppVersion < APPLICATION_VERSION)
		{
			UpdateVersion();
		}

		GS.NextScene = "GamePlay";
		Application.LoadLevel("WaitScene");

		// A default PlayerPreferance has isFirstTime true and an empty cellArray; this fills it
		// with four lists of four -1 values, the empty marker that CellObj reads as
		// cellArray[Parent][cellName].
		if(PlayerProgress.isFirstTime)
		{
			PlayerProgress.isFirstTime = false;
			List<int> tmp = new List<int>();
			for (int i = 0; i < 4; ++i) 
			{
				tmp = new List<int>();
				for (int j = 0; j < 4; ++j) 
				{
					tmp.Add(-1);
				}
				PlayerProgress.cellArray.Add(tmp);
			}
		}

		if (!isLoadFailed)
		{
			SavePlayerPreferences();
		}
	}

	void LoadDefaultData()
	{
		PlayerProgress = new PlayerPreferance();
	}

	void UserPrefrenceLoaded()
	{
		MyDebug.Log("User Preferance Loaded");
		if (PlayerProgress.AppVersion < APPLICATION_VERSION)
		{
			UpdateVersion();
		}

		SavePlayerPreferences();
	}

	void UpdateVersion()
	{
		PlayerProgress.AppVersion = GS.APPLICATION_VERSION;
	}

	public void CheckIsProductAvailable()
	{
	}

	/// <summary>
	/// The stored text is the XML of PlayerProgress, encrypted with SecurityKey when IsEncrypt is
	/// set; the result is what the storage call returns, and any exception is logged, quits the
	/// application and yields false.
	/// </summary>
	public static bool SavePlayerPreferences()
	{
		bool success = false;

		try
		{
			string result = IxlaVel.Gaming.Engine.GameEngine.Serialize(typeof(PlayerPreferance),PlayerProgress,IxlaVel.Gaming.Engine.SerializationType.XML);
			if (IsEncrypt)
			{
				result = Encryption.Encrypt(result,SecurityKey);
			}
			success = IxlaVel.Gaming.Engine.GameEngine.SavePlayerData("GUEST",result);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + '\n' + e.Data);
			success = false;
			Application.Quit();
		}
		return success;
	}

	/// <summary>
	/// A missing or unreadable block asks for default data; any exception is logged, returns false,
	/// leaves the current progress in place and keeps Start from saving over it.
	/// </summary>
	public static bool LoadPlayerPreferences()
	{
		bool success = false;
		bool blockFound = false;
		string str = string.Empty;
		// Cleared on each call so a later successful load lets Start save again.
		isLoadFailed = false;
		try
		{
			blockFound = IxlaVel.Gaming.Engine.GameEngine.LoadPlayerData("GUEST",ref str);
			if (IsEncrypt && blockFound)
			{
				str = Encryption.Decrypt(str,SecurityKey);
			}

			if (blockFound)
			{
				// A null result from deserializing is handled like a missing block.
				PlayerPreferance data  = (PlayerPreferance) IxlaVel.Gaming.Engine.GameEngine.Deserialize(typeof(PlayerPreferance), str, IxlaVel.Gaming.Engine.SerializationType.XML);
				if (data != null)
				{
					PlayerProgress = data;
					str = string.Empty;
					success = true;
				}
				else
				{
					NotificationCentre.Instance.PostNotification(null,"LoadDefaultData");
				}
			}
			else
			{
				NotificationCentre.Instance.PostNotification(null,"LoadDefaultData");
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
			isLoadFailed = true;
			success = false;
		}
		return success;
	}

	public static void ProgressIndicator(bool onOff)
	{
		// progressBar is set only in Start, so calling this earlier throws.
		progressBar.SetActive(onOff);
		if (onOff)
		{
			progressIndicator.animation.Play("RotateProgressIndicator");
		}
	}

	/// <summary>
	/// Must be started with StartCoroutine; the layer reads Wait for t seconds and then newLayer.
	/// </summary>
	public IEnumerator ChangeLayer(float t,string newLayer)
	{
		IxlaVel.Gaming.Engine.GameEngine.CurrentLayer = "Wait";
		yield return StartCoroutine(IxlaVel.Gaming.Engine.GameEngine.Wait(t));
		IxlaVel.Gaming.Engine.GameEngine.CurrentLayer = newLayer;
	}
	#region leadrboard methods
	
	public void ResetScore()
	{
		PlayerProgress.ResetLeaderbords();
		SavePlayerPreferences();
	}

	public void ResetSettings()
	{
		PlayerProgress.ResetSttings();
		SavePlayerPreferences();
	}

	/// <summary>
	/// SetDefaults empties cellArray and sets isFirstTime, and only Start rebuilds the 4×4 grid.
	/// </summary>
	public void ResetGame()
	{
		PlayerProgress.SetDefaults();
		SavePlayerPreferences();
	}
	#endregion

	//***** IMAGE READING ****//
	#region image

	public static List<ImageData> ImageInfo = new List<ImageData>();
	public static List<ImageData> MainImageInfo = new List<ImageData>();

	/// <summary>
	/// Each line of the resource is split on tabs and needs six fields: name, four numbers and an
	/// answer, the numbers written with a dot whatever the device's culture. A bad number throws
	/// from float.Parse.
	/// </summary>
	public static void ReadImageFromFolder()
	{
		MainImageInfo = new List<ImageData>();

		List<List<string>> tmp = IxlaVel.Gaming.Engine.IO.File.GetDataFromResources("Config/GuessPressions",'\t');

		foreach (List<string> data in tmp) 
		{
			// Fields 1 to 4 become XTailing, YTailing, Xoffset and Yoffset in that order; data[0]
			// is the file name and data[5] the answer.
			MainImageInfo.Add(new ImageData(data[0],float.Parse(data[1],CultureInfo.InvariantCulture),float.Parse(data[2],CultureInfo.InvariantCulture),float.Parse(data[3],CultureInfo.InvariantCulture),float.Parse(data[4],CultureInfo.InvariantCulture),data[5]));
		}

		ResetImageData();
	}

	/// <summary>
	/// The list is new but its items are the same ImageData objects, so removing from ImageInfo
	/// leaves MainImageInfo whole while changing an item shows in both.
	/// </summary>
	public static void ResetImageData()
	{
		ImageInfo = new List<ImageData>();
		foreach (ImageData item in MainImageInfo)
		{
			ImageInfo.Add(item);
		}
	}
	
	/// <summary>
	/// Removes every entry whose FileName matches. Each removal breaks out of the foreach, since
	/// changing a list during enumeration throws, and the scan restarts; three matches take four
	/// passes.
	/// </summary>
	public static void RemoveRevealedImage(string fileName)
	{
		bool removed = true;
		while(removed)
		{
			removed = false;
			int indx = 0;
			foreach (ImageData img in ImageInfo)
			{
				if(img.FileName == fileName)
				{
					ImageInfo.RemoveAt(indx);
					removed = true;
					break;
				}
				indx++;
			}
		}
	}	
	#endregion

	public static bool IsFromRemoveAdsBtn;

	/// <summary>
	/// Start replaces this with a list of the numbers 0 to 8.
	/// </summary>
	public static List<int> SoundTracks = new List<int>();
}
