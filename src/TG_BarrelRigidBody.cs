/*
 * Knocks a barrel off the course when the hero hits it, then returns it to the pool. GotHit
 * unlocks two rotation axes, throws the rigidbody upward with a random spin, switches the animator
 * to its dead pose and spawns hit effects. CheckOutsideViewPort and CheckDying then count down.
 * When the time is up they restore the rotation lock, call barrelScript.Reset and hand
 * barrelScript's object back to TG_ObjectPooler.
 */
using UnityEngine;

public class TG_BarrelRigidBody : MonoBehaviour {

    private Rigidbody rigidBody;
    public bool dead;
    private float deadCounter;
    public float deadAfterXSec = 2f;

    private Animator animator;

    public bool canHit = true;

    public GameObject fxHitPrefab;
    public Transform fxHitPos;

    public TG_Barrel barrelScript;

    private void Awake ()
    {
        rigidBody = GetComponent<Rigidbody> ();
        animator = GetComponent<Animator> ();
    }

    void Update ()
    {
        CheckOutsideViewPort ();
        CheckDying ();
    }

    void CheckOutsideViewPort ()
    {

        if (!dead) {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint (transform.position);
            if (viewportPos.x < -0.2f || viewportPos.y < -0.2f) {
                //set dead
                dead = true;
                // Starting the counter at the limit makes the next CheckDying pool the barrel at
                // once instead of waiting out the knock-out flight.
                deadCounter = deadAfterXSec;
            }
        }
    }

    void CheckDying ()
    {
        if (dead) {
            deadCounter += Time.deltaTime;
            if (deadCounter >= deadAfterXSec) {
                dead = false;
                deadCounter = 0;
                SetDead (false);

                // Rotation is cleared and fully frozen again so a reused barrel starts upright and
                // does not spin.
                rigidBody.rotation = Quaternion.identity;
                rigidBody.constraints = RigidbodyConstraints.FreezeRotation;

                barrelScript.Reset ();
                TG_ObjectPooler.instance.SaveGameObject (barrelScript.gameObject);
            }
        }
    }

    void SetDead (bool isDead)
    {
        dead = isDead;
        animator.SetBool ("dead", isDead);
        animator.SetBool ("roll", false);
    }

    public void GotHit ()
    {

        rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        barrelScript.startRolling = false;

        Vector3 newVelocity = new Vector3 ();
        // The integer overload of Random.Range excludes its maximum, so x is 5 to 9, y 20 to 29
        // and z -10 to 9.
        newVelocity.x = Random.Range (5, 10);
        newVelocity.y = Random.Range (20, 30);
        newVelocity.z = Random.Range (-10, 10);

        // A z of -1, 0 or 1 becomes 8 or -8, so the barrel always flies clearly off the running
        // line in depth.
        if (newVelocity.z >= -1 && newVelocity.z <= 1) {
            int rand = Random.Range (0, 2);
            if (rand == 0)
                newVelocity.z = 8;
            else
                newVelocity.z = -8;
        }

        rigidBody.velocity = newVelocity;
        Vector3 newTorque = new Vector3 ();
        newTorque.x = Random.Range (-1000f, 1000f);
        newTorque.y = Random.Range (-1000f, 1000f);
        newTorque.z = Random.Range (-1000f, 1000f);
        rigidBody.AddTorque (newTorque, ForceMode.Impulse);

        SetDead (true);

        Instantiate (fxHitPrefab, fxHitPos.position, Quaternion.identity);
        TG_StaticVars.instance.PlayCrashParticleSystem (fxHitPos.position);
    }

}
