/*
 * Spins the object around its Y axis at 100 degrees per second, keeping its starting X and Z.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class Rotate : MonoBehaviour {

	Vector3 angle;
	// Use this for initialization
	void Start () {

		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {


		angle.y += Time.deltaTime * 100;
		
		transform.eulerAngles = angle;
	}
}
