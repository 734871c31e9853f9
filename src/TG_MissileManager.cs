/*
 * Runs the missile attack cycle once the player passes a set distance. After delayMissileSpawn
 * seconds it takes a warning sign from the pool. delayMissileShow seconds later it pools the sign
 * and launches a missile just off the right edge of the screen at the player's height. The timers
 * only advance while the game runs, the player is alive and the tutorial is off. signCreated
 * switches the cycle between waiting for a sign and waiting for the missile.
 */
using UnityEngine;

public class TG_MissileManager : MonoBehaviour {
	public static TG_MissileManager instance;
	
	public GameObject prefabMissile;
	public GameObject prefabSign;

	float timeCounterMissileShow;
	float timeCounterMissileSpawn;
	
	public bool startMissileCountDown;
	bool signCreated;

	GameObject currentSign;

	Camera camera;
	
	void Awake ()
	{
		//make sure only one exist
		if (instance != null)
		{
			// Destroy receives the old component, not its GameObject, so only that script is
			// removed before the new instance takes over.
			Destroy(instance); 
		} 
		instance = this;
		
	}
	
	public void CreateSign() {
		string identity = prefabSign.name;
		GameObject obj = TG_ObjectPooler.instance.GetGameObject (identity);
		if (obj == null) {
			obj = Instantiate (prefabSign);
		}
		// Pooled objects are looked up by name, so the clone is given the prefab name to be found
		// again later.
		obj.name = identity;
		Animator anim = obj.GetComponent<Animator> ();
		anim.SetBool ("shoot", false);
		currentSign = obj;
		timeCounterMissileShow = 0;
		signCreated = true;
		
	}

	public void CreateMissile() {
		string identity = prefabMissile.name;
		GameObject obj = TG_ObjectPooler.instance.GetGameObject (identity);
		if (obj == null) {
			obj = Instantiate (prefabMissile);
		}
		obj.name = identity;
		TG_Missile m = obj.GetComponent<TG_Missile>();
		m.Reset ();

		if (currentSign != null) {
			TG_ObjectPooler.instance.SaveGameObject (currentSign);
		}


		if (camera == null) {
			camera = Camera.main;
		}

		if (TG_PlayerManager.instance.mainCharControl != null) {
			Vector3 targetPos = TG_PlayerManager.instance.mainCharControl.transform.position;
			Vector3 viewPortPos = camera.WorldToViewportPoint(targetPos);
			// Viewport x 1.1 is a tenth of a screen beyond the right edge, at the player's
			// vertical viewport position and depth.
			Vector3 worldPos = camera.ViewportToWorldPoint(new Vector3(1.1f, viewPortPos.y, viewPortPos.z));
			worldPos.y += 1.3f;
			worldPos.z = -3;
			obj.transform.position = worldPos;

			TG_SoundManager.instance.playMissileSound();

		}
	}

	void Update () {
		if (TG_Statistic.instance != null && TG_StaticVars.instance != null && TG_StaticVars.instance.gameStarted && TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead && !TG_StaticVars.instance.tutorialOn) {
			if (TG_Statistic.instance.distanceCurrent >= TG_StaticVars.instance.startSpawningMissileAfterDist) {
				// Once set, this flag is never cleared in this class, so the cycle keeps running
				// from then on.
				startMissileCountDown = true;
			} 

			if (startMissileCountDown) {
				if (!signCreated) {
					timeCounterMissileSpawn += Time.deltaTime;

					if (timeCounterMissileSpawn >= TG_StaticVars.instance.delayMissileSpawn) {
						timeCounterMissileSpawn = 0;
						CreateSign();
					}
				}

				if (signCreated) {
					timeCounterMissileShow += Time.deltaTime;

					// With delayMissileShow at 3, the sign's shoot animation starts at 2.5
					// seconds, half a second before launch.
					if (TG_StaticVars.instance.delayMissileShow - timeCounterMissileShow <= 0.5f) {
						if (currentSign != null) {
							if (currentSign.GetComponent<Animator>() != null) {
								currentSign.GetComponent<Animator>().SetBool("shoot", true);
							}
						}
					}

					if (timeCounterMissileShow >= TG_StaticVars.instance.delayMissileShow) {
						timeCounterMissileShow = 0;
						CreateMissile();
						signCreated = false;
					}
				}
			}
		}
	}
}
