/*
 * Base behaviour for a ground foe: it holds still on its roof, is knocked flying when hit, and is
 * pooled again once it is off-screen or its knock-out time runs out. Update runs the off-screen
 * check, then the dying countdown, then pins velocity to zero while alive. GotHit also updates the
 * kill statistics and may nearly pause the game so a new hero can join. Reset only re-shows the
 * blobProjector object that GotHit hides.
 */
using UnityEngine;

public class TG_EnemyController : MonoBehaviour {

    public float hSpeed;
    public float hSpeedMax;
    public float hAccelerateSpeed;
    public float vSpeed;
    public bool grounded;
    public float groundDetectRadius;
    public LayerMask groundMask; //ground layer mask

    protected Rigidbody rigidBody;
    protected Animator animator;
    protected GameObject groundDetector;

    protected bool lookRight = true;

    public int jumpMaxNum = 2;
    protected int jumpCounter;

    public bool dead;
    protected float deadCounter;
    public float deadAfterXSec = 2f;

    protected float initCounter;

    public bool canHit = true;

    public GameObject blobProjector;

    public GameObject fxHitPrefab;
    public Transform fxHitPos;

    // Use this for initialization
    protected virtual void Start () {
        canHit = true;
		rigidBody = GetComponent<Rigidbody> ();
		animator = GetComponentInChildren<Animator> ();
		groundDetector = GameObject.FindGameObjectWithTag ("GroundDetector");
    }

    public void Reset ()
    {
        if (blobProjector != null)
            blobProjector.SetActive (true);
    }

    // Update is called once per frame
    protected virtual void Update () {
        CheckOutsideViewPort ();
        CheckDying ();

        // For about the first second after Start the rigidbody moves freely. After that, while the
        // foe is alive, its velocity is zeroed every frame so it stays where it was placed.
        if (initCounter > 1) {
            if (!dead) {
                rigidBody.velocity = Vector3.zero;
            }
        } else {
            initCounter += Time.deltaTime;
        }
    }

	protected void CheckOutsideViewPort(){

        if (!dead) {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint (transform.position);
            // A living foe is dropped only when it is 20% of the screen width past the left edge.
            // A knocked-out one is also dropped when it falls below the bottom edge.
            if (viewportPos.x < -0.2f) {
                //set dead
                dead = true;
                // With the counter already at the limit, CheckDying (which Update calls right
                // after) pools the object in the same frame.
                deadCounter = deadAfterXSec;
            }
        } else if (dead) {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint (transform.position);
            if (viewportPos.x < -0.2f || viewportPos.y < -0.2f) {
                //set dead
                dead = true;
                deadCounter = deadAfterXSec;
            }
        }

	}

	protected void CheckDying()
	{
		if (dead) {
			deadCounter += Time.deltaTime;
			if (deadCounter >= deadAfterXSec) {
				dead = false;
				deadCounter = 0;
				SetDead (false);

                rigidBody.rotation = Quaternion.identity;
                rigidBody.constraints = RigidbodyConstraints.FreezeRotation;

                // The object returns to the pool with a cleared, rotation-locked body, ready for
                // CreateEnemies to place it again.
                TG_ObjectPooler.instance.SaveGameObject (gameObject);
			}
		}
	}

	protected void SetDead(bool isDead)
	{
		dead = isDead;
		animator.SetBool ("dead", isDead);
	}

	public void GotHit()
	{

        if (blobProjector != null)
            blobProjector.SetActive (false);

        rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		Vector3 newVelocity = new Vector3 ();
		// Integer Random.Range excludes the maximum, so x is 5 to 9, y 20 to 29 and z -10 to 9. A
		// z of -1, 0 or 1 becomes ±8 below.
		newVelocity.x = Random.Range (5, 10);
		newVelocity.y = Random.Range (20, 30);
		newVelocity.z = Random.Range (-10, 10);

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
        TG_StaticVars.instance.PlayPunchParticleSystem (fxHitPos.position);

        TG_Statistic.instance.enemyKilledTotal++;
        TG_Statistic.instance.enemyKilledCurrent++;
        TG_Statistic.instance.enemyKilledCountToGetNewHero++;

        // Heroes can join only up to the smaller of maxHeroes and the unlocked costume count. For
        // example, maxHeroes 5 with 3 unlocked costumes caps the team at 3, so with 3 players
        // already nothing happens even when the kill count is reached.
        int maxPoss = TG_PlayerManager.instance.maxHeroes;
        int totalCostumes = TG_CostumeManager.instance.FindTotalUnlockedCostume ();

        if (maxPoss > totalCostumes)
            maxPoss = totalCostumes;

        if (TG_Statistic.instance.enemyKilledCountToGetNewHero >= TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero && TG_PlayerManager.instance.allPlayers.Count < maxPoss) {
            TG_PlayerManager.instance.PickRandomCostume ();
            TG_StaticVars.instance.newHeroJoinsUI.gameObject.SetActive (true);
            TG_StaticVars.instance.newHeroJoinsUI.ChangeHero ();
            // A tiny time scale nearly freezes gameplay while the new-hero panel fades in.
            Time.timeScale = 0.000001f;
            TG_StaticVars.instance.newHeroJoinsUI.uiAnimation.FadeIn ();
            TG_SoundManager.instance.playPowerUpSound ();
            TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero (1);
        }
	}


}
