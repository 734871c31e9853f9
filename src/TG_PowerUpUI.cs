/*
 * Only holds a TG_UIAnimations reference for other code to reach.
 */
using UnityEngine;

public class TG_PowerUpUI : MonoBehaviour {

    public TG_UIAnimations uiAnimation;

}
