/*
 * Keeps one UIManager reachable through Instnace and sets up the ad, leaderboard and Facebook
 * plugins when it awakes. While it is enabled, it logs ad caching events and handles native alert
 * and review-prompt events by updating GS flags and saved progress. Clicks on the alert raised by
 * MenuAction's InApp case come back here and are turned into "PurchaseCoin" or "RestorePurchase"
 * notifications.
 */
using UnityEngine;
using IxlaVel.Gaming.Engine;
using IxlaVel.Gaming.Engine.Map;
using Prime31;

public class UIManager : MonoBehaviour
{
    private static UIManager inst;
    /// <summary>
    /// Returns the cached instance, or else the first UIManager found in the scene, or else a new
    /// GameObject named "UIManager" with this component added. Awake overwrites the cache, so the
    /// most recently awakened UIManager wins.
    /// </summary>
    public static UIManager Instnace
    {
        get
        {
            if (inst == null)
            {
                if (FindObjectOfType<UIManager>())
                {
                    inst = FindObjectOfType<UIManager>();
                }
                else
                {
                    inst = (new GameObject("UIManager")).AddComponent<UIManager>();
                }
            }
            return inst;
        }
        private set
        {
            inst = value;
        }
    }

    private Button stopButton;
    /// <summary>
    /// Registers itself as the instance before initialising the plugins. The "Default" interstitial
    /// is cached at once, and the caching result arrives in the Chartboost handlers below.
    /// </summary>
    void Awake()
    {
        Instnace = this;
        ChartboostAndroid.init ("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE", true);
		ChartboostAndroid.setImpressionsUseActivities( true );		
		ChartboostAndroid.cacheInterstitial ( "Default" );

        // initialize Swarm with your app id and app key
        Swarm.init( 0, "YOUR_SWARM_APP_KEY" );
        

        Prime31.FacebookAndroid.init(true);
    }

    // Use this for initialization
    void Start()
    {
        GameEngine.CurrentLayer = "Base";
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    void LateUpdate()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
    }

    void OnCollisionEnter(Collision collision)
    {
    }
    
	
	#region Events Delegate Function
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable. Remind-me-later and
	/// don't-ask-again share AskForReviewLater, so either choice only clears GS.IsInReview and does
	/// not mark the game as reviewed.
	/// </summary>
	void OnEnable()
	{
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += ChartboostCacheInterstitialFailedEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent += ChartboostFinishInterstitialEvent;
		ChartboostAndroidManager.didCacheInterstitialEvent += ChartboostCacheInterstitialEvent;

		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += ChartboostCacheMoreAppsFailedEvent;
		ChartboostAndroidManager.didFinishMoreAppsEvent += ChartboostFinishMoreAppsEvent;
		ChartboostAndroidManager.didCacheMoreAppsEvent += ChartboostCacheMoreAppsEvent;

        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;

        EtceteraAndroidManager.askForReviewRemindMeLaterEvent += AskForReviewLater;
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += AskForReviewLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += AskForReviewOk;
	}
	
	
	void OnDisable()
	{
        ChartboostAndroidManager.didFailToCacheInterstitialEvent -= ChartboostCacheInterstitialFailedEvent;
        ChartboostAndroidManager.didFinishInterstitialEvent -= ChartboostFinishInterstitialEvent;
        ChartboostAndroidManager.didCacheInterstitialEvent -= ChartboostCacheInterstitialEvent;

        ChartboostAndroidManager.didFailToCacheMoreAppsEvent -= ChartboostCacheMoreAppsFailedEvent;
        ChartboostAndroidManager.didFinishMoreAppsEvent -= ChartboostFinishMoreAppsEvent;
        ChartboostAndroidManager.didCacheMoreAppsEvent -= ChartboostCacheMoreAppsEvent;

        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;

        EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= AskForReviewLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= AskForReviewOk;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent -= AskForReviewLater;
    }

    void AskForReviewLater()
    {
        GS.IsInReview = false;
    }

    /// <summary>
    /// Opening the store counts as a review: IsAleradyRevied is saved as true and the review state
    /// is cleared.
    /// </summary>
    void AskForReviewOk()
    {
        GS.PlayerProgress.IsAleradyRevied = true;
        GS.IsInReview = false;
        GS.SavePlayerPreferences();
    }
    
    /// <summary>
    /// Receives the button text of any native alert, so GS flags tell it which alert was shown, and
    /// both flags are checked independently. During a review prompt, OK, Ok, OK! or Ok! marks the
    /// review done and saves it, while Cancel or CANCEL only ends the review state. On the
    /// remove-ads alert, the purchase label posts "PurchaseCoin" with "removeads.maths" as its
    /// data. IsFromRemoveAdsBtn is cleared after any button, so a later alert is not taken for this
    /// one.
    /// </summary>
    void alertButtonClicked(string text)
    {
        if (GS.IsInReview)
        {
            if (text == "OK!" || text == "Ok!" || text == "OK" || text == "Ok")
            {
                GS.PlayerProgress.IsAleradyRevied = true;
                GS.IsInReview = false;
                GS.SavePlayerPreferences();
            }
            if (text == "Cancel" || text == "CANCEL")
            {
                GS.IsInReview = false;
            }
        }
        if (GS.IsFromRemoveAdsBtn)
        {
            if (text == "Remove Ads for $0.99")
            {
                NotificationCentre.Instance.PostNotification(new IxlaVel.Gaming.Engine.Notification(this, "PurchaseCoin", new ButtonEventArgs(this, "removeads.maths", null)));
            }
            if (text == "Restore Purchase")
            {
                NotificationCentre.Instance.PostNotification(new IxlaVel.Gaming.Engine.Notification(this, "RestorePurchase", new ButtonEventArgs(this, string.Empty, null)));
            }
            if (text == "OK!" || text == "Ok!" || text == "OK" || text == "Ok")
            {
                GameEngine.CurrentLayer = "Base";
                GS.ProgressIndicator(false);
            }
            GS.IsFromRemoveAdsBtn = false;
        }
    }
	#endregion
	
	void OnGUI()
	{
        
	}
	
	#region API events	
	void OnApplicataionPause(bool isPaused)
	{
	}
	#endregion
	
	#region ChartBoost Events
	/// <summary>
	/// These Chartboost handlers only log through MyDebug and change no game state.
	/// </summary>
	void ChartboostCacheInterstitialFailedEvent( string error, string msg  )
	{
		MyDebug.Log( "UIMangeer::ChartboostCacheInterstitialFailedEvent ==> Chartboost failed Interstitial: " + error.ToString() );
	}
	
	void ChartboostFinishInterstitialEvent( string message ,string error)
	{
		MyDebug.Log( "UIMangeer::ChartboostFinishInterstitialEvent ==> Chartboost finish Interstitial: " + message );
	}
	
	void ChartboostCacheInterstitialEvent( string message  )
	{
		MyDebug.Log( "UIMangeer::ChartboostCacheInterstitialEvent ==> Chartboost cache Interstitial: " + message.ToString() );
	}


	void ChartboostCacheMoreAppsFailedEvent( string location, string msg )
	{
		MyDebug.Log( "UIMangeer::Chartboost ==> failed MoreApps:" + location );
	}


	void ChartboostFinishMoreAppsEvent( string location,string reason )
	{
		MyDebug.Log( "UIMangeer::ChartboostFinishMoreAppsEvent ==> Chartboost finish MoreApps: " + location + ":" + reason );
	}


	void ChartboostCacheMoreAppsEvent(string location)
	{
		MyDebug.Log( "AdsManager::ChartboostCacheMoreAppsEvent ==> Chartboost Cache MoreApps:" + location );
	}

    void SShare(ButtonEventArgs args)
    {
    }

    void Highscore(ButtonEventArgs args)
    {
    }

	#endregion
}
