/*
 * Lists the language items, marks the one whose id matches TG_LanguageManager's languageID, and
 * lets the player pick another. Picking goes through LocalizeLanguage, which stores the id,
 * applies it and re-runs Refresh so that the check marks and the main menu title follow. Show runs
 * from Start and reports a screen view to analytics. Hide fades out, blocks repeat calls for 0.7
 * seconds, and resets the time scale to 1 unless the settings screen is still open.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TG_LanguageScreen : MonoBehaviour
{
    public List<TG_LanguageItem> languages;
    public int selectedIndex;
    /// <summary>
    /// Set while a fade-out runs, so repeated Escape presses or Hide calls within 0.7 s don't
    /// restart it.
    /// </summary>
    bool fadingOut;

    public void FadeIn()
    {
        base.gameObject.GetComponent<TG_UIAnimations>().FadeIn();
    }

    public void FadeOut()
    {
        base.gameObject.GetComponent<TG_UIAnimations>().FadeOut(0f);
    }

    /***
     *  Change language
     * ***/
    public void LocalizeLanguage(string id)
    {
        // Without a language manager nothing happens, not even the click sound.
        if (TG_LanguageManager.instance == null) return;

        TG_SoundManager.instance.playClickSound();
        TG_LanguageManager.instance.languageID = id;
        TG_LanguageManager.instance.SetLanguage();
        Refresh();
    }

    private void Start()
    {
        Show();
    }

    public void Show()
    {
        Refresh();
        FadeIn();

        TG_GoogleAnalyticManager.instance.TrackScreen("Language Screen");
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Screen", "Language Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", eventValue);
    }

    public void Hide()
    {
        if (!fadingOut)
        {
            FadeOut();
            fadingOut = true;
            DOVirtual.DelayedCall(0.7f, FadingOutMakeFalse);

            // Time is reset to 1 only when the settings screen is not active, because opening
            // settings during a run sets timeScale to 0.
            if (TG_StaticVars.instance != null
                && !TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
            {
                Time.timeScale = 1f;
            }
        }
    }

    void FadingOutMakeFalse()
    {
        fadingOut = false;
    }

    void ListenToInput()
    {
        if (TG_StaticVars.instance == null) return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.F11))
            Hide();
    }

    private void Update()
    {
        ListenToInput();
    }

    public void Refresh()
    {
        if (TG_LanguageManager.instance == null) return;

        // Every item's mark is cleared and the matching one is turned back on. With no match
        // nothing stays marked and selectedIndex keeps its old value. Each match is also reported
        // to analytics, so every Refresh logs the chosen language again.
        int i = 0, j = languages.Count;
        for (i = 0; i < j; i++)
        {
            languages[i].checkMark.SetActive(false);
            if (languages[i].id == TG_LanguageManager.instance.languageID)
            {
                languages[i].checkMark.SetActive(true);
                selectedIndex = i;

                if (TG_GoogleAnalyticManager.instance != null)
                {
                    TG_GoogleAnalyticManager.instance.TrackEvent("Chosen Language", "" + languages[i].id);
                    Dictionary<string, string> eventValue = new Dictionary<string, string>();
                    eventValue.Add("Chosen Language", "" + languages[i].id);
                    TG_Appflyer.instance.TrackRichEvent("Chosen Language", eventValue);
                }
            }
        }
        TG_StaticVars.instance.mainMenuBar.SwitchTitle();
    }
}
