/*
 * Drives a pooled roof obstacle. After its first second it is held still each frame; when hit it
 * is flung with random velocity and spin, spawns effects and is marked dead. dead also acts as a
 * timer flag. deadAfterXSec seconds after a hit, or at once after it leaves the view, the obstacle
 * is reset and returned to the pool.
 */
using UnityEngine;

public class TG_ObstacleController : MonoBehaviour {
	public float hSpeed;
	public float vSpeed;
	public bool grounded;

	public float groundDetectRadius;
	public LayerMask groundMask;

	Rigidbody rigidBody;
	
	Animator animator;

	
	GameObject groundDetector;
	
	bool lookRight = true;
	
	int jumpCounter;
	public int jumpMaxNum = 2;

	public bool dead;
	float deadCounter;
	public float deadAfterXSec = 2;

	float initCounter;
	
	public GameObject fxHitPrefab;
	public Transform fxHitPos;

	public float hSpeedMax;
	public float hAccelerateSpeed;
	public bool canHit = true;

	public GameObject blobProjector;

	// Use this for initialization
	void Start () {
		canHit = true;
		rigidBody = GetComponent<Rigidbody>();
		animator = GetComponentInChildren<Animator>();
		groundDetector = GameObject.FindGameObjectWithTag("GroundDetector");
	}

	public void Reset() {
		if (blobProjector != null) {
			blobProjector.SetActive(true);
		}
		canHit = true;
	}
	
	// Update is called once per frame
	void Update () {
		CheckOutsideViewPort();
		CheckDying();
		// For the first second physics moves it freely so it can settle on the roof; after that
		// its velocity is zeroed each frame unless it is dead. Reset does not clear initCounter,
		// so a reused obstacle is held still at once.
		if (initCounter > 1) {
			if (!dead) {
				rigidBody.velocity = Vector3.zero;
			}
		} else {
			initCounter += Time.deltaTime;
		}
	}

	void CheckOutsideViewPort() {
		if (!dead) {
			Vector3 viewPortPos = Camera.main.WorldToViewportPoint (transform.position);
		
			if (viewPortPos.x < -0.2 || viewPortPos.y < -0.2) {
				dead = true;
				// Starting the counter at deadAfterXSec makes CheckDying, called right after, pool
				// the obstacle in this same frame.
				deadCounter = deadAfterXSec;
			}
		}
	}

	void CheckDying() {
		if (dead) {
			deadCounter += Time.deltaTime;
			if (deadCounter >= deadAfterXSec) {
				dead = false;
				deadCounter = 0;
				SetDead(false);

				// Restores an upright, rotation-locked body before pooling, undoing the spin that
				// GotHit allowed.
				rigidBody.rotation = Quaternion.identity;
				rigidBody.constraints = RigidbodyConstraints.FreezeRotation;

				TG_ObjectPooler.instance.SaveGameObject(gameObject);
			}
		}
	}
	
	void SetDead(bool isDead) {
		dead = isDead;
	}

	public void GotHit() {
		if (blobProjector != null) {
			blobProjector.SetActive(false);
		}
		// Only rotation around z is left free, so of the random torque only its z part turns the
		// obstacle.
		rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		Vector3 jumpForce;
		jumpForce = new Vector3 ();
		jumpForce.x = Random.Range (5, 10);
		jumpForce.y = Random.Range (20, 30);
		jumpForce.z = Random.Range (-10, 10);
		
		if (jumpForce.z >= -1 && jumpForce.z <= 1) {
			if (Random.Range (0, 2) == 0) {
				jumpForce.z = 8;
			} else {
				jumpForce.z = -8;
			}
		}
		
		rigidBody.velocity = jumpForce;
		
		Vector3 rotFactor;
		rotFactor = new Vector3 ();
		rotFactor.x = Random.Range (-1000f, 1000f);
		rotFactor.y = Random.Range (-1000f, 1000f);
		rotFactor.z = Random.Range (-1000f, 1000f);
		
		rigidBody.AddTorque (rotFactor, ForceMode.Impulse);
		
		SetDead(true);
		
		Instantiate(fxHitPrefab, fxHitPos.position, Quaternion.identity);

		TG_StaticVars.instance.PlayCrashParticleSystem(fxHitPos.position);

	}
}
