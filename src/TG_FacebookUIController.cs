/*
 * Connects the Facebook panel's buttons to TG_FacebookController and shows the buttons, subtitles
 * and leaderboard panel that fit the login state. Listeners are attached in Awake. Start hides the
 * panel, begins a fresh login when one was recorded but no session exists, and deactivates this
 * object when there is no controller. Login and logout switch the visible controls and the
 * hasLoginFB flag, and Escape or Z closes the panel unless the settings screen is open.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.UI;

public class TG_FacebookUIController : MonoBehaviour {

    [System.Serializable]
    public class FacebookUIComponent {
        public GameObject facebookPanel;
        public GameObject leaderboardPanel;

        // Facebook panel detail
        public Button fBInitButton;
        public Button fBLoginButton;
        public Button fBLogoutButton;
        public Button fBInviteButton;

        public Button closeButton;

        public Text subTitleNoLogin;
        public Text subTitleLogin;
    }
    public FacebookUIComponent fbUIComponent;
	private bool fadingOut;


    private void Awake()
    {
        gameObject.SetActive(true);
        fbUIComponent.fBInitButton.gameObject.SetActive(true);
        fbUIComponent.fBInitButton.onClick.AddListener (_FBInit);
        fbUIComponent.fBLoginButton.onClick.AddListener(_FBLogin);
        fbUIComponent.fBLogoutButton.onClick.AddListener(_FBLogout);
        fbUIComponent.fBInviteButton.onClick.AddListener(_FBInvite);

        fbUIComponent.closeButton.onClick.AddListener(_ClosePanel);
    }

	// Use this for initialization
	void Start () {
        fbUIComponent.facebookPanel.SetActive (false);
		if (TG_FacebookController.instance != null) {
			// Logs in again when the flag says the user had logged in but the SDK reports no
			// session.
			if (TG_FacebookController.instance.hasLoginFB && !TG_FacebookController.instance.GetLoginStatus ()) {
				_FBLogin ();
			}
		} else {
			// Without a controller instance, the whole Facebook UI is turned off.
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// True shows the panel: logged in shows logout, invite, the logged-in subtitle and the
	/// leaderboard; logged out shows only login and the other subtitle. False hides both panels.
	/// </summary>
	private void SetupFacebookPanel(bool setActive) {
		if (setActive) {
            fbUIComponent.facebookPanel.SetActive(true);
            bool isLoggedIN = TG_FacebookController.instance.GetLoginStatus();
            if (isLoggedIN)
            {
                fbUIComponent.fBLoginButton.gameObject.SetActive(false);
                fbUIComponent.fBLogoutButton.gameObject.SetActive(true);
                fbUIComponent.fBInviteButton.gameObject.SetActive(true);
                fbUIComponent.subTitleLogin.gameObject.SetActive(true);
                fbUIComponent.subTitleNoLogin.gameObject.SetActive(false);
				fbUIComponent.leaderboardPanel.SetActive (true);
            }
            else
            {
                fbUIComponent.fBLoginButton.gameObject.SetActive(true);
                fbUIComponent.fBLogoutButton.gameObject.SetActive(false);
                fbUIComponent.fBInviteButton.gameObject.SetActive(false);
                fbUIComponent.subTitleLogin.gameObject.SetActive(false);
                fbUIComponent.subTitleNoLogin.gameObject.SetActive(true);
				fbUIComponent.leaderboardPanel.SetActive (false);
            }
		} else {
            fbUIComponent.facebookPanel.SetActive(false);
            fbUIComponent.leaderboardPanel.SetActive(false);
		}
	}

	private void FadingOutMakeFalse() {
		fadingOut = false;
	}
	
	public void _FBInit() {
        
        TG_SoundManager.instance.playClickSound();
        StartCoroutine(DoFBInit());
	}

    private IEnumerator DoFBInit()
    {
        // FBInit runs at the end of this frame and the panel is set up a frame later, whether or
        // not the SDK's init callback has arrived by then.
        yield return new WaitForEndOfFrame();

        if (TG_FacebookController.instance != null)
        {
            TG_FacebookController.instance.FBInit();
        } else
        {
            Debug.LogError("Facebook Null");
        }

        yield return null;

        SetupFacebookPanel(true);
    }

	public void _FBLogin() {
		
        TG_SoundManager.instance.playClickSound();
        var permissions = new List<string>() { "public_profile", "email", "user_friends" };
        // Logs in here rather than through the controller, so this class's AuthCallBack updates
        // the buttons and then asks the controller for the profile.
        FB.LogInWithReadPermissions(permissions, AuthCallBack);
    }

    private void AuthCallBack(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {

            fbUIComponent.fBLoginButton.gameObject.SetActive(false);
            fbUIComponent.fBLogoutButton.gameObject.SetActive(true);
            fbUIComponent.fBInviteButton.gameObject.SetActive(true);
            fbUIComponent.subTitleLogin.gameObject.SetActive(true);
            fbUIComponent.subTitleNoLogin.gameObject.SetActive(false);
			fbUIComponent.leaderboardPanel.SetActive (true);
			// Starts the profile → friends → distances chain that fills the leaderboard.
			TG_FacebookController.instance.FBGetMyData ();
			// Lets Start log in again later and lets the leaderboard show its loading panel.
			TG_FacebookController.instance.hasLoginFB = true;
        }
        else
        {
			TG_FacebookController.instance.hasLoginFB = false;
            Debug.Log("User Canceled Login");
        }
    }

	public void _FBLogout() {

        TG_SoundManager.instance.playClickSound();

        if (TG_FacebookController.instance != null)
        {
            TG_FacebookController.instance.FBLogout();

            fbUIComponent.fBLoginButton.gameObject.SetActive(true);
            fbUIComponent.fBLogoutButton.gameObject.SetActive(false);
            fbUIComponent.fBInviteButton.gameObject.SetActive(false);
            fbUIComponent.subTitleLogin.gameObject.SetActive(false);
            fbUIComponent.subTitleNoLogin.gameObject.SetActive(true);
			fbUIComponent.leaderboardPanel.SetActive (false);
			// Cleared so Start won't attempt another login.
			TG_FacebookController.instance.hasLoginFB = false;
        }
    }

	public void _FBInvite() {

        TG_SoundManager.instance.playClickSound();

        if (TG_FacebookController.instance != null)
        {
            TG_FacebookController.instance.FBInvite();
        }
	}

	public void _ClosePanel() {

        TG_SoundManager.instance.playClickSound();
        SetupFacebookPanel(false);
    }

	private void ListenToInput() {
		// Keys are ignored while TG_StaticVars is missing or the settings screen is showing.
		if (TG_StaticVars.instance == null) {
			return;
		}
		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z)) {
			// Closes only when the panel held by TG_StaticVars is active; _ClosePanel also plays
			// the click sound.
			if (TG_StaticVars.instance.facebookPanel.activeInHierarchy) {
				_ClosePanel ();
			} 
		}
	}

	// Update is called once per frame
	void Update () {
		ListenToInput ();
	}
}
