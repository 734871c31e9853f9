/*
 * On a coin layout's root (its BoxCollider gives the width) and on the parent of a coin arc. Once
 * its right end is past the screen's left edge, the coins left go to the pool and it is destroyed:
 * layouts and arc parents are made new each time.
 */
using UnityEngine;

public class TG_CoinsController : MonoBehaviour
{
	void Update ()
	{
		BoxCollider area = GetComponent<BoxCollider> ();
		Vector3 right = transform.position;
		if (area != null)
			right.x += area.bounds.extents.x;
		if (Camera.main.WorldToViewportPoint (right).x >= -0.2f)
			return;

		foreach (TG_Coin coin in GetComponentsInChildren<TG_Coin> ())
			TG_ObjectPooler.instance.SaveGameObject (coin.gameObject);
		Destroy (gameObject);
	}
}
