/*
 * Switches every localized text through I2. The translations are the game data file
 * Localization.csv (Key,English,Indonesian,...), shipped next to the game.
 */
using UnityEngine;
using I2.Loc;
using System.IO;

public class TG_LanguageManager : MonoBehaviour
{
	public static TG_LanguageManager instance;

	public string languageID = "English";	//	an id of TG_MainMenuBar.SwitchTitle
	public string translationsFile = "Localization.csv";

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;

		string path = Path.Combine (System.AppContext.BaseDirectory, translationsFile);
		if (File.Exists (path))
			LocalizationManager.ImportCSV (File.ReadAllText (path));
		else
			Debug.LogWarning ("Translations not found: " + path);

		//	a saved language replaces it in TG_DataFunction.LoadAll
		SetDefaultLanguage ();
	}

	//	a language without translations shows the English texts
	public void SetLanguage ()
	{
		LocalizationManager.CurrentLanguage = LocalizationManager.HasLanguage (languageID) ? languageID : "English";

		if (TG_StaticVars.instance != null)
			TG_StaticVars.instance.resultScreen.ChangeTitleLanguage ();
	}

	public void SetDefaultLanguage ()
	{
		string device = LocalizationManager.GetCurrentDeviceLanguage ();
		languageID = LocalizationManager.HasLanguage (device) ? device : "English";
		SetLanguage ();
	}
}
