/*
 * A cloud of the cloud layer, drifting left at its own speed (set by TG_CreateClouds).
 */
using UnityEngine;

public class TG_Cloud : MonoBehaviour
{
	public float speed;

	void Update ()
	{
		transform.position += Vector3.left * speed * Time.deltaTime;
	}
}
