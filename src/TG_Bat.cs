/*
 * Holds a bat's speed, lifetime and direction; no behaviour is defined here.
 */
using UnityEngine;

public class TG_Bat : MonoBehaviour {

	public float speed;
	public float lifetime;
	public Vector3 direction;

}
