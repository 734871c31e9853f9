/*
 * Singleton that holds every theme prefab and narrows them into two lists: unlocked themes (not
 * locked) and, from those, selected themes (active). Awake sets the instance and builds both
 * lists. RefreshCurrentTheme instantiates a theme copy whose background is created at once, and
 * other scripts read that copy through currentTheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_ThemeManager : MonoBehaviour
{
    public static TG_ThemeManager instance;

    public List<TG_Theme> allThemePrefabs;

    [HideInInspector]
    public List<TG_Theme> unlockedThemePrefabs;
    [HideInInspector]
    public List<TG_Theme> selectedThemePrefabs;

    public TG_Theme currentTheme;
    [HideInInspector]
    public TG_Theme currentThemePrefab;

    void Awake()
    {
        // A newer manager takes over the static reference, and the previous component is
        // destroyed.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;

        // The lists are created here because they are hidden from the inspector, and must exist
        // before RefreshUnlockedThemes fills them.
        unlockedThemePrefabs = new List<TG_Theme>();
        selectedThemePrefabs = new List<TG_Theme>();

        RefreshUnlockedThemes();
    }

    private void GetUnlockedThemes()
    {
        unlockedThemePrefabs.Clear();

        int l = allThemePrefabs.Count;
        for (int i = 0; i < l; i++)
        {
            TG_Theme t = allThemePrefabs[i];
            if (!t.isLocked)
            {
                unlockedThemePrefabs.Add(t);
            }
        }
    }

    private void PickThemes()
    {
        // Selected themes are unlocked themes whose isActive flag is set, so this must run after
        // GetUnlockedThemes.
        selectedThemePrefabs.Clear();

        int l = unlockedThemePrefabs.Count;
        for (int i = 0; i < l; i++)
        {
            TG_Theme t = unlockedThemePrefabs[i];
            if (t.isActive)
            {
                selectedThemePrefabs.Add(unlockedThemePrefabs[i]);
            }
        }
    }

    private void SelectNextTheme()
    {
        bool removeLast = false;
        int l = selectedThemePrefabs.Count;
        int rnd = UnityEngine.Random.Range(0, l);
        rnd = 0;
        TG_Theme currTheme = currentThemePrefab;
        currentThemePrefab = selectedThemePrefabs[rnd];
        if (removeLast)
        {
            selectedThemePrefabs.Add(currTheme);
        }
    }

    private void DestroyCurrentTheme()
    {
        //Dont destroy
    }

    private void InitCurrentTheme(TG_Theme theme)
    {
        // currentThemePrefab keeps the source prefab, while currentTheme is the live copy whose
        // background is created straight away.
        currentThemePrefab = theme;
        currentTheme = Instantiate(currentThemePrefab);
        currentTheme.CreateBackground();
    }

    public void RefreshCurrentTheme(TG_Theme theme)
    {
        // DestroyCurrentTheme does nothing, so any earlier theme instance stays in the scene when
        // a new one is created.
        DestroyCurrentTheme();
        InitCurrentTheme(theme);
    }

    public void RefreshUnlockedThemes()
    {
        GetUnlockedThemes();
        PickThemes();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
