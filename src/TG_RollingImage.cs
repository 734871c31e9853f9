/*
 * Continuously spins a UI element around its z axis at rotationSpeed degrees per second, using
 * unscaled time so it keeps turning while Time.timeScale is zero.
 */
using UnityEngine;

public class TG_RollingImage : MonoBehaviour {

	[SerializeField]
	private float rotationSpeed;
	private RectTransform myRectTransform;

	void Awake(){
		myRectTransform = gameObject.GetComponent<RectTransform> ();
	}
	void Update () {
		Quaternion currentRotation = myRectTransform.localRotation;
		Vector3 newEulerRotation = currentRotation.eulerAngles;
		newEulerRotation.z += rotationSpeed * Time.unscaledDeltaTime;
		currentRotation.eulerAngles = newEulerRotation;

		myRectTransform.localRotation = currentRotation;
	}
}
