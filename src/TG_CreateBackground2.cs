/*
 * Fills its layer from the current theme's building2ParallaxPrefab list, then starts the shared
 * recycling loop.
 */
using UnityEngine;

public class TG_CreateBackground2 : TG_CreateAnotherOnTheEnd {
    // Use this for initialization
    void Start() {
        prefabs = TG_ThemeManager.instance.currentTheme.building2ParallaxPrefab;
        Init();
    }

    // Update is called once per frame
    void LateUpdate() {
        base.LateUpdate();
    }
}
