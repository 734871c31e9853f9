/*
 * Shared game settings singleton. It holds the end-run reward flags and tutorial flag that
 * TG_DataFunction saves and loads, plus scale factors relative to a 480x320 reference screen. It
 * sends the jump and attack UI actions to the player's main character. When the app pauses, or
 * Escape or Home is pressed, it opens the in-game settings screen and freezes time, unless one of
 * several overlay screens is already open. When focus returns it brings the gift and skip timers
 * up to date.
 */
using UnityEngine;

public class TG_GameManager : MonoBehaviour
{
	public bool mainMenuPlayed;
	public static TG_GameManager instance;
	public string currency;

	#region GAME REWARD

	[Header ("Reward Flag")]
	public bool rewardExtraLife;
	public bool rewardShield;
	public bool rewardRandomPowerUp;
	public bool rewardBoost250m;
	public bool rewardBoost500m;
	public bool rewardCoinsDouble;
	public bool rewardCoinsTriple;
	public bool rewardStart2Hero;
	public bool rewardStart3Hero;

	#endregion

	/// <summary>
	/// The scale values are set once in Awake. A later change of screen size is not picked up.
	/// </summary>
	public ScreenOrientation lastScreenOrientation;

	//Scale
	[HideInInspector()]
	public float scale =1;
	[HideInInspector()]
	public float scaleX =1;
	[HideInInspector()]
	public float scaleY =1;
	[HideInInspector()]
	public int scaleRounded =1;
	[HideInInspector()]
	public int scaleXRounded =1;
	[HideInInspector()]
	public int scaleYRounded =1;
	public int normalScreenWidth =480;
	public int normalScreenHeight =320;
	public bool tutorialOn = true;
	public string inGameScene = "InGame";

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;

		CalculateRatio ();
	}

	/// <summary>
	/// Acts only in a scene that has TG_StaticVars and a settings screen. Each check returns early
	/// when another screen is already open or a connection is in progress, so the settings screen
	/// is not opened over them.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (TG_StaticVars.instance != null)
			{
				if (TG_StaticVars.instance.settingScreen != null)
				{
					if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.facebookPanel.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.updateScreen.gameObject.activeInHierarchy)
						return;

					if (TG_MobileManager.instance.isConnecting)
						return;
					
					TG_StaticVars.instance.settingScreen.ShowOnInGame ();
					Time.timeScale = 0;
					// This stores 0, the timeScale that was just set.
					TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
				}
			}
		} else
		{
		}
	}

	/// <summary>
	/// Losing focus runs the same checks as pausing but opens nothing. Regaining focus takes the
	/// time spent away off the timers.
	/// </summary>
	void OnApplicationFocus (bool focusStatus)
	{
		if (!focusStatus)
		{
			if (TG_StaticVars.instance != null)
			{
				if (TG_StaticVars.instance.settingScreen != null)
				{
					if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.facebookPanel.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy)
						return;

					if (TG_StaticVars.instance.updateScreen.gameObject.activeInHierarchy)
						return;

					if (TG_MobileManager.instance.isConnecting)
						return;
				}
			}
		} else
		{
			if (TG_DataFunction.instance != null)
			{
				TG_DataFunction.instance.CalculateGiftTime ();
			}
		}
	}

	/// <summary>
	/// scale is the largest uniform factor that fits 480x320 inside the screen. For 1920x1080,
	/// width gives 4, but 320*4=1280 is more than 1080, so scale is 1080/320=3.375. scaleX is 4 and
	/// scaleY is 3.375, and the rounded values are 3, 4 and 3.
	/// </summary>
	private void CalculateRatio ()
	{
		float hRatio = (float)Screen.width / normalScreenWidth;
		float rHeight = normalScreenHeight * hRatio;
		if (rHeight > Screen.height)
		{
			hRatio = (float)Screen.height / normalScreenHeight;
		}
		scale = hRatio;
		scaleX = (float)Screen.width / normalScreenWidth;
		scaleY = (float)Screen.height / normalScreenHeight;

		scaleRounded = Mathf.FloorToInt (scale);
		scaleXRounded = Mathf.FloorToInt (scaleX);
		scaleYRounded = Mathf.FloorToInt (scaleY);
	}

	public void Jump ()
	{
		TG_CharacterController charControl = TG_PlayerManager.instance.mainCharControl;
		{
			charControl.JumpUI ();
		}
	}

	public void Attack ()
	{
		TG_CharacterController charControl = TG_PlayerManager.instance.mainCharControl;
		{
			charControl.Attack ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		CheckInput ();
	}

	/// <summary>
	/// Escape or Home opens settings unless the result or challenges screen is showing. This is a
	/// shorter list of blocking screens than the pause handler uses.
	/// </summary>
	private void CheckInput ()
	{
		{
			if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown (KeyCode.Escape))
			{
				if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
					return;

				if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
					return;

				TG_StaticVars.instance.settingScreen.ShowOnInGame ();
				Time.timeScale = 0;
				TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
			}
		}
	}

}
