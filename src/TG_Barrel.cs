/*
 * A barrel (root of the barrel prefab) whose child body carries TG_BarrelRigidBody, the Rigidbody
 * and the "Barrel" collider. Once its pusher's animation event calls StartRolling it rolls at the
 * hero and hits like an obstacle. Reset makes a knocked barrel new again; the body pools it once
 * it leaves the screen or its knock-out time is up.
 */
using UnityEngine;

public class TG_Barrel : MonoBehaviour
{
	public TG_BarrelRigidBody body;
	public float rollSpeed = 10f;
	public bool startRolling;

	public void Reset ()
	{
		startRolling = false;
		body.dead = false;
		body.canHit = true;
		body.transform.localPosition = Vector3.zero;
		body.transform.localRotation = Quaternion.identity;
		Rigidbody rb = body.GetComponent<Rigidbody> ();
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		Animator animator = body.GetComponent<Animator> ();
		animator.SetBool ("dead", false);
		animator.SetBool ("roll", false);
	}

	//	out of the pool it still has the local position it was pooled with: its pusher places it from zero
	void OnEnable ()
	{
		transform.localPosition = Vector3.zero;
	}

	public void StartRolling ()
	{
		startRolling = true;
		body.GetComponent<Animator> ().SetBool ("roll", true);
	}

	void Update ()
	{
		if (startRolling)
		{
			Rigidbody rb = body.GetComponent<Rigidbody> ();
			rb.velocity = new Vector3 (-rollSpeed, rb.velocity.y, 0f);
		}
	}
}
