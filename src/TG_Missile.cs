/*
 * Flies a pooled missile leftward at a fixed speed and returns it to the pool once it leaves the
 * camera view. When hit it gets a random upward launch and spin, spawns hit effects and goes
 * straight back to the pool.
 */
using UnityEngine;

using DG.Tweening;

public class TG_Missile : MonoBehaviour {
	Rigidbody rigidBody;
	public GameObject fxHitPrefab;
	public Transform fxHitPos;

	public float speed = 20;
	public bool canHit = true;

	void Update () {
		if (rigidBody == null) {
			rigidBody = GetComponent<Rigidbody>();
		}
		// Velocity is overwritten every frame, so gravity or collisions cannot change its path
		// while it is active.
		rigidBody.velocity = new Vector3(-speed, 0, 0);
		CheckOutsideViewPort();
	}

	public void Reset() {
		canHit = true;
		if (rigidBody == null) {
			rigidBody = GetComponent<Rigidbody>();
		}
		rigidBody.useGravity = false;
	}

	void CheckOutsideViewPort() {
		Vector3 viewPortPos = Camera.main.WorldToViewportPoint (transform.position);
		
		// Viewport coordinates run from 0 to 1 across the screen, so -0.2 means a fifth of a
		// screen past the left edge or below the bottom.
		if (viewPortPos.x < -0.2 || viewPortPos.y < -0.2) {
			TG_ObjectPooler.instance.SaveGameObject (gameObject);
		}
	}
	public void GotHit() {
		rigidBody.useGravity = true;
		Vector3 jumpForce;
		jumpForce = new Vector3 ();
		jumpForce.x = Random.Range (5, 10);
		jumpForce.y = Random.Range (20, 30);
		jumpForce.z = Random.Range (-10, 10);
		
		// The int overload of Random.Range excludes the max, so z is -10 to 9. Values -1, 0 and 1
		// are pushed to 8 or -8 so the launch always has a clear sideways part.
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
		
		
		Instantiate(fxHitPrefab, fxHitPos.position, Quaternion.identity);

		TG_StaticVars.instance.PlayBoomParticleSystem(fxHitPos.position);
		
		TG_ObjectPooler.instance.SaveGameObject (gameObject);
		
	}
}
