/*
 * Moves a drone with DOTween. FadeIn snaps it to the player's world height and tweens it to its
 * parent's origin over one second; FadeOut tweens it back to the stored position and then
 * deactivates it.
 */
using UnityEngine;

using DG.Tweening;

public class TG_Drone : MonoBehaviour {
	Vector3 localMaxPos;

	// Use this for initialization
	void Start () {	
	}

	// Update is called once per frame
	void Update () {	
	}

	public void FadeIn() {
		Vector3 p = transform.position;
		p.y = TG_StaticVars.instance.worldHeightAccordingToPlayer;
		transform.position = p;

		// The position is recorded after the height change, so FadeOut returns to this
		// height-adjusted local position; FadeOut relies on an earlier FadeIn having set it.
		localMaxPos = transform.localPosition;
		transform.DOLocalMove(Vector3.zero, 1);
	}

	public void FadeOut() {
		transform.DOLocalMove(localMaxPos, 1).OnComplete(DisableGameObject);
	}

	void DisableGameObject() {
		gameObject.SetActive(false);
	}
}
