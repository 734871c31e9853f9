/*
 * Fills its layer from the current theme's building0ParallaxPrefab list, then starts the shared
 * recycling loop.
 */
using UnityEngine;

public class TG_CreateBackground0 : TG_CreateAnotherOnTheEnd {
    // Use this for initialization
    void Start() {
        prefabs = TG_ThemeManager.instance.currentTheme.building0ParallaxPrefab;
        Init();
    }

    // Update is called once per frame
    void LateUpdate() {
        base.LateUpdate();
    }
}
