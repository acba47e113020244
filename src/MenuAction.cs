/*
 * Drives a screen's menu buttons and the Facebook share flow behind its Share button.
 * OnButtonClicked plays a punch animation, waits, and then acts on the button's Data string.
 * Sharing saves GameEngine.CurrentLayer in GS.LastLayer, switches to "Wait" and moves through
 * login, publish permission and the share dialog using plugin events subscribed in OnEnable. Each
 * handler that ends the flow hides the progress indicator and restores the saved layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;
using Prime31;

public class MenuAction : MonoBehaviour
{
    public GameObject SoundSwich;
    /// <summary>
    /// Sound switch textures: index 0 is shown while GS.PlayerProgress.IsSFX is true and index 1
    /// while it is false, so the array needs at least two entries.
    /// </summary>
    public Texture2D[] btns;
    public GameObject _pauseMenu;
    string[] permissions;

    void Start()
    {
        GameEngine.CurrentLayer = "Base";
        NotificationCentre.Instance.AddObserver(this, "OnButtonClicked");

        if(SoundSwich)
        {
            if(GS.PlayerProgress.IsSFX)
            {
                SoundSwich.renderer.material.mainTexture = btns[0];
            }
            else
            {
                SoundSwich.renderer.material.mainTexture = btns[1];
            } //check weather sound is on or off and set according to it.   
        }
        // Parks the pause menu at y 20, the same position that Resume, Restart and InApp send it
        // back to; Pause brings it to y 0.
        if (_pauseMenu)
        {
            iTween.MoveTo(_pauseMenu, iTween.Hash("y", 20, "time", 0.1f));
        }
    }


    /// <summary>
    ///  static menu dialogs
    /// </summary>

    string msg;
    /// <summary>
    /// Punches the pressed button's scale by 0.5 on each axis for 0.5 s and waits those same 0.5 s
    /// before acting, so the animation finishes before a menu moves or a dialog opens. An unknown
    /// Data string does nothing after the wait.
    /// </summary>
    IEnumerator OnButtonClicked(ButtonEventArgs args)
    {

        iTween.PunchScale(args.Container, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f));
        yield return new WaitForSeconds(0.5f);


        switch (args.Data)
        {
            case "Sound":
                // Each flag is inverted on its own, so one button switches sound effects and music
                // together, and if the two ever differed they stay different. The new state is
                // saved before the texture is updated.
                GS.PlayerProgress.IsSFX = !GS.PlayerProgress.IsSFX;
                GS.PlayerProgress.IsMusic = !GS.PlayerProgress.IsMusic;
                GS.SavePlayerPreferences();
                if(GS.PlayerProgress.IsSFX)
                {
                    SoundSwich.renderer.material.mainTexture = btns[0];
                }
                else
                {
                    SoundSwich.renderer.material.mainTexture = btns[1];
                }                
                break;
            case "Pause":    
                GameEngine.CurrentLayer = "Pause";
                GameLogic.isPause = true;                 
                iTween.MoveTo(_pauseMenu, iTween.Hash("y", 0, "time", 1.0f));
                break;


            case "Resume":
                GameEngine.CurrentLayer = "Base";
                GameLogic.isPause = false;                
                iTween.MoveTo(_pauseMenu, iTween.Hash("y", 20, "time", 0.1f));
                break;


            case "Restart":                
                GameEngine.CurrentLayer = "Base";                
                iTween.MoveTo(_pauseMenu, iTween.Hash("y", 20, "time", 0.1f));
                GameLogic.m_GameLogic.ResetGame();
                break;
            case "Share":
                ShereInFaceBook();
                break;
            case "GameCenter":
                SwarmLeaderboard.showLeaderboard(19489);
                break;
            // Sets GS.IsFromRemoveAdsBtn before showing the alert. UIManager.alertButtonClicked
            // reads that flag and matches these button labels exactly, so the labels must stay
            // identical in both places.
            case "InApp":
                GameLogic.isPause = false;
                GameEngine.CurrentLayer = "Base";                
                iTween.MoveTo(_pauseMenu, iTween.Hash("y", 20, "time", 0.1f));
                GS.IsFromRemoveAdsBtn = true;
                EtceteraAndroid.showAlert(GS.APPLICATION_NAME, "Remove all Ads from I Hate Maths, improve performance and have more fun.", "Remove Ads for $0.99", "Restore Purchase");
                break;

        }
    }


    /// <summary>
    /// facebook share
    /// </summary>

    #region facebook share


    void OnEnable()
    {
        // Listen to all Facebook events
        FacebookManager.loginFailedEvent += fbLoginFailedEvent;
        // Each handler added here is removed with the same delegate in OnDisable, so any new event
        // must be added in both places.
        FacebookManager.sessionOpenedEvent += fbSessionOpenedEvent;
        FacebookManager.reauthorizationSucceededEvent += fbPublishPermisionsSuccessEvent;
        FacebookManager.reauthorizationFailedEvent += fbPublishPermisionsFaildEvent;
        FacebookManager.shareDialogSucceededEvent += ShareDialogSucceededEvent;
        FacebookManager.shareDialogFailedEvent += ShareDialogFailedEvent;
    }

    void OnDisable()
    {
        // Remove al listeners so they don't pop up when other scenes are loaded or when focus is returned to the game
        FacebookManager.loginFailedEvent -= fbLoginFailedEvent;
        FacebookManager.sessionOpenedEvent -= fbSessionOpenedEvent;
        FacebookManager.reauthorizationSucceededEvent -= fbPublishPermisionsSuccessEvent;
        FacebookManager.reauthorizationFailedEvent -= fbPublishPermisionsFaildEvent;
        FacebookManager.shareDialogSucceededEvent -= ShareDialogSucceededEvent;
        FacebookManager.shareDialogFailedEvent -= ShareDialogFailedEvent;
    }


    /// <summary>
    /// Starts the share flow. A valid session that already has publish_actions posts at once, a
    /// valid session without it asks for that permission, and without a valid session a login
    /// starts, whose result arrives in fbSessionOpenedEvent or fbLoginFailedEvent.
    /// </summary>
    void ShereInFaceBook()
    {
        GS.ProgressIndicator(true);
        GS.LastLayer = GameEngine.CurrentLayer;
        GameEngine.CurrentLayer = "Wait";
        if (FacebookAndroid.isSessionValid())
        {
            if (FacebookAndroid.getSessionPermissions().Contains("publish_actions"))
            {
                PostOnFaceBook();
            }
            else
            {
                GetPubishPurmission();
            }
        }
        else
        {
            LoginFacebook();
        }
    }

    /// <summary>
    /// If publish permission was granted earlier, this logs in plainly. Otherwise it asks only for
    /// the "email" read permission, and fbSessionOpenedEvent requests publish permission
    /// afterwards.
    /// </summary>
    void LoginFacebook()
    {
        Debug.Log("Facebook LoginFacebook called: ");
        FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SUPPRESS_SSO);
        if (GS.PlayerProgress.ISPermissions)
        {
            FacebookAndroid.login();
        }
        else
        {
            permissions = new string[] { "email" };
            FacebookAndroid.loginWithReadPermissions(permissions);
        }
    }

    /// <summary>
    /// Login failure ends the flow without an alert.
    /// </summary>
    void fbLoginFailedEvent(P31Error error)
    {
        Debug.Log("Facebook login failed: " + error);
        GS.ProgressIndicator(false);
        GameEngine.CurrentLayer = GS.LastLayer;
    }

    void fbSessionOpenedEvent()
    {
        Debug.Log("fbSessionOpenedEvent>>>>");
        if (!FacebookAndroid.getSessionPermissions().Contains("publish_actions"))
        {
            GetPubishPurmission();
        }
        else
        {
            PostOnFaceBook();
        }        
    }

    void GetPubishPurmission()
    {
        Debug.Log("Getting Facebook Pulish permission");
        permissions = new string[] { "publish_actions" };
        // The outcome arrives through fbPublishPermisionsSuccessEvent or
        // fbPublishPermisionsFaildEvent.
        FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Everyone);
    }

    /// <summary>
    /// The grant is recorded and saved only the first time, so later calls to LoginFacebook skip
    /// the read-permission request.
    /// </summary>
    void fbPublishPermisionsSuccessEvent()
    {
        Debug.Log("FB Publish Permission success");
        if (!GS.PlayerProgress.ISPermissions)
        {
            GS.PlayerProgress.ISPermissions = true;
            GS.SavePlayerPreferences();
        }
        PostOnFaceBook();
    }

    void fbPublishPermisionsFaildEvent(P31Error error)
    {
        Debug.Log("FB Publish Permission Fail ERROR: " + error);
        EtceteraAndroid.showAlert(GS.APPLICATION_NAME, "Failed to post", "OK");
        GS.ProgressIndicator(false);
        GameEngine.CurrentLayer = GS.LastLayer;
    }

    void PostOnFaceBook()
    {
        Debug.Log("Try to posting on facebook");
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {           
            { "link", GS.APPLICATION_URL },
            { "name", GS.APPLICATION_NAME },
            { "caption", GS.APPLICATION_NAME },
            { "description", GS.SHARETEXT },
            { "picture", GS.APPFBIMAGEURL }
        };

        FacebookAndroid.showFacebookShareDialog(parameters);
    }

    /// <summary>
    /// Chooses the alert by whether error is null, and restores the saved layer like the other
    /// handlers that end the flow.
    /// </summary>
    void completionHandler(string error, object result)
    {

        if (error != null)
        {
            EtceteraAndroid.showAlert(GS.APPLICATION_NAME, "Failed to post", "OK");
            Debug.LogError("Posting on Facebook is Failed, ERROR: " + error);
        }
        else
        {
            EtceteraAndroid.showAlert(GS.APPLICATION_NAME, "Successfully posted", "OK");
            Utils.logObject(result);
        }
        GS.ProgressIndicator(false);
        GameEngine.CurrentLayer = GS.LastLayer;
    }

    bool isPosted = false;
    bool isCompleted = false;
    /// <summary>
    /// The payload decides the message. A share counts as posted only when completionGesture is
    /// "post" after trimming and lower-casing, and didComplete contains "true". For example,
    /// {didComplete: "True", completionGesture: "cancel"} sets isCompleted but not isPosted and
    /// shows "Failed to post". A payload that lacks either key also fails.
    /// </summary>
    void ShareDialogSucceededEvent(Dictionary<string, object> obj)
    {
        msg = string.Empty;
        isPosted = false;
        isCompleted = false;
        foreach (KeyValuePair<string, object> pair in obj)
        {
            if (pair.Key == "completionGesture" && pair.Value.ToString().Trim().ToLower() == "post")
            {
                isPosted = true;
            }
            if (pair.Key == "didComplete" && pair.Value.ToString().Trim().ToLower().Contains("true"))
            {
                isCompleted = true;
            }
        }
        Debug.Log("A success: " + isPosted + " : " + isCompleted);
        if (isPosted && isCompleted)
        {
            msg = "Successfully posted";
        }
        else
        {
            msg = "Failed to post";
        }
        EtceteraAndroid.showAlert(GS.APPLICATION_NAME, msg, "OK");
        Utils.logObject(obj);
        GS.ProgressIndicator(false);
        GameEngine.CurrentLayer = GS.LastLayer;
    }

    void ShareDialogFailedEvent(P31Error error)
    {
        Debug.Log("Facebook posting fail : " + error);
        EtceteraAndroid.showAlert(GS.APPLICATION_NAME, "Failed to post", "OK");
        GS.ProgressIndicator(false);
        GameEngine.CurrentLayer = GS.LastLayer;
    }
    #endregion    
}
