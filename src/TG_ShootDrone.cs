/*
 * Fires pooled bullets from a drone while its character is the leader, one every shootDelay
 * seconds. Each shot resets a bullet, places it just below the muzzle and launches it at
 * bulletSpeed. It also triggers the drone's shoot animation and plays a sound. Show and Hide turn
 * the object on or off with a puff or explosion effect.
 */
using UnityEngine;

public class TG_ShootDrone : MonoBehaviour {
	public GameObject prefabBullet;
	public Transform bulletOut;
	public Animator drone;


	float shootCounter;
	public float bulletSpeed = 20;
	public float shootDelay = 0.1f;

	public TG_CharacterController charControl;

	void Start () {	
	}

	public void Show() {
		TG_StaticVars.instance.PlayPuffParticleSystem(transform.position);
		gameObject.SetActive(true);
	}

	public void Hide() {
		TG_StaticVars.instance.PlayBoomParticleSystem(transform.position);
		gameObject.SetActive(false);
	}

	void Update () {
		if (charControl != null) {
			if (charControl.leader) {
				shootCounter += Time.deltaTime;
				// With shootDelay at 0.1 this is about ten shots a second. Only one shot can fire
				// per frame, so at low frame rates it fires fewer.
				if (shootCounter >= shootDelay) {
					Shoot ();
					shootCounter = 0;
				}
			}
		}
	}
	
	void Shoot() {

		GameObject g = TG_ObjectPooler.instance.GetGameObject(prefabBullet.name);
		if (g == null) {
			g = Instantiate(prefabBullet);
		}
		TG_Bullet b = g.GetComponent<TG_Bullet>();
		// Reset clears the range counter left from the bullet's previous flight.
		b.Reset ();

		g.name = prefabBullet.name;
		g.transform.rotation = Quaternion.identity;
		Vector3 p = bulletOut.position;
		p.y -= 0.45f;
		g.transform.position = p;
		b.Shoot (bulletSpeed);

		drone.SetTrigger("shoot");

		TG_SoundManager.instance.playDroneShootSound();
	}
}
