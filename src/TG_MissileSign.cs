/*
 * Keeps the missile warning sign pinned near the right screen edge (viewport x 0.95) at the living
 * player's height and two units closer to the camera, recomputed every frame.
 */
using UnityEngine;

public class TG_MissileSign : MonoBehaviour {
	Camera camera;

	void Start () {
	
	}
	
	void Update () {
		if (camera == null) {
			camera = Camera.main;
		}
		if (TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead) {
			Vector3 viewPortPos = camera.WorldToViewportPoint(TG_PlayerManager.instance.mainCharControl.transform.position);
			Vector3 worldPos = camera.ViewportToWorldPoint(new Vector3(0.95f, viewPortPos.y, viewPortPos.z - 2));
			transform.position = worldPos;
		}
	}
}
