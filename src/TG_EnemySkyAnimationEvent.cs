/*
 * Fires the bullet by triggering its attack animation and switching its sprite renderer on.
 */
using UnityEngine;

public class TG_EnemySkyAnimationEvent : MonoBehaviour {

    public Animator bulletAnimator;

    public void ShootBullet ()
    {
        bulletAnimator.SetTrigger ("attack");
        bulletAnimator.gameObject.GetComponent<SpriteRenderer> ().enabled = true;
    }
}
