/*
 * Starts rolling the barrel that TG_EnemyPushBarrel assigns before triggering its attack.
 */
using UnityEngine;

public class TG_EnemyPushBarrelAnimationEvent : MonoBehaviour {

    public TG_Barrel barrelScript;

    public void GiveSpeedToBarrel()
    {
        barrelScript.StartRolling ();
    }
}
