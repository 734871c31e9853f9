/*
 * Moves a pooled bullet along the positive x axis each frame. It returns the bullet to the object
 * pool once it has travelled its range or touched anything. On collision it looks up the hit
 * object's controller by tag. If that target's canHit flag is set, it calls GotHit once, clears
 * the flag and plays a sound.
 */
using UnityEngine;

public class TG_Bullet : MonoBehaviour {
	public bool moving;
	float rangeCounter;

	float speed = 10;
	public float range = 10;

	public void Reset() {
		moving = false;
		rangeCounter = 0;
	}

	public void Shoot(float speed) {

		this.speed = speed;
		moving = true;
	}

	void Update () {
		Vector3 pos = transform.position;
		
		pos.x += speed * Time.deltaTime;
		// rangeCounter adds up distance, not time; at speed 20 and range 10 the bullet is pooled
		// after about half a second.
		rangeCounter += speed * Time.deltaTime;
		transform.position = pos;

		if (rangeCounter >= range) {
			rangeCounter = 0;
			TG_ObjectPooler.instance.SaveGameObject (gameObject);
		}
	}

	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			if (contact.otherCollider.tag == "Enemy") {
				TG_EnemyController e = contact.otherCollider.gameObject.GetComponentInParent<TG_EnemyController>();
				if (e != null) {
					// Clearing canHit stops several bullets, or several contact points of one
					// bullet, from hitting the same enemy twice.
					if (e.canHit == true) {
						e.GotHit();
						e.canHit = false;

						TG_SoundManager.instance.playPunchSound();
					}
				}
			} else if (contact.otherCollider.tag == "Obstacle") {
				TG_ObstacleController e = contact.otherCollider.gameObject.GetComponentInParent<TG_ObstacleController>();
				if (e.canHit == true) {
					e.GotHit();
					e.canHit = false;
					
					TG_SoundManager.instance.playHitObstacleSound();
				}
			} else if (contact.otherCollider.tag == "Barrel") {
				TG_BarrelRigidBody e = contact.otherCollider.gameObject.GetComponentInParent<TG_BarrelRigidBody>();
				if (e.canHit == true) {
					e.GotHit();
					e.canHit = false;

					TG_SoundManager.instance.playHitObstacleSound();
				}
			} else if (contact.otherCollider.tag == "Missile") {
				TG_Missile e = contact.otherCollider.gameObject.GetComponent<TG_Missile>();
				if (e.canHit == true) {
					e.GotHit();
					e.canHit = false;
					
					TG_SoundManager.instance.playHitObstacleSound();
				}
			}
		}
		// This runs after every contact is examined. The bullet is pooled on any collision, even
		// with an untagged object or a target whose canHit is already false.
		TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}
}
