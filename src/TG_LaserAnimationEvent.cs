/*
 * Applies laser damage only while the flag set by CheckTargetOn and cleared by CheckTargetOff is
 * on. OnTriggerStay then acts on every overlapping collider tagged "Player".
 */
using UnityEngine;

public class TG_LaserAnimationEvent : MonoBehaviour {

    [HideInInspector]
    public bool checkTargetOn;

    public void CheckTargetOn ()
    {
        checkTargetOn = true;
    }

    public void CheckTargetOff ()
    {
        checkTargetOn = false;
    }

	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerStay (Collider other)
    {
        if (checkTargetOn) {
            if (other.tag == "Player") {
                TG_CharacterController charController = other.gameObject.GetComponentInParent<TG_CharacterController> ();

                // Heroes riding bike, fly or ufo are ignored. A leader that is not invincible
                // loses a plane or horsey power-up, or otherwise is hit; other heroes are only
                // made invincible.
                if (!charController.bikeOn && !charController.flyOn && !charController.ufoOn) {
                    if (charController.leader && !charController.invincible)
                    {
                        if (charController.planeOn || charController.horseyOn) {
                            TG_PlayerManager.instance.PutPowerUpOff ();
                        } else
                            charController.GotHit ();
                    }
                    else if (!charController.leader)
                    {
                        charController.MakeInvincible ();
                    }
                }

            }

        }

    }

}
