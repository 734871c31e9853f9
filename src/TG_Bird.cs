/*
 * A bird that sits until the hero is within 3 units in x, then flies off along a random upward
 * direction. It returns to the pool once it is half a screen past the left edge.
 */
using UnityEngine;

public class TG_Bird : MonoBehaviour {

	Transform player;
	bool fly = false;
	Vector3 direction;
	float speed;
	bool faceRight = true;

	void Start()
	{
		player = TG_StaticVars.instance.player.transform;

		// r lies in [-1, 2), so two thirds of birds head right. For example, r -0.5 gives a
		// direction of about (-0.45, 0.89) and a flip to face left, while r 0 leaves the facing
		// unchanged.
		float r = Random.Range (-1f, 2f);

		direction = new Vector3(r, 1, 0);
		direction.Normalize ();

		speed = Random.Range (5f, 15f);

		if (r < 0 && faceRight)
			Flip();
		else if (r > 0 && !faceRight)
			Flip();

	}

	void Flip()
	{
		// Multiply the x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

		faceRight = !faceRight;
	}

	void Update ()
	{
		
		if (TG_StaticVars.instance == null)
			return;
		
		if (TG_StaticVars.instance.player == null)
			return;

		player = TG_StaticVars.instance.player.transform;

		//check if it's time to fly
		if (!fly) {
			float diff = this.transform.position.x - player.position.x;
			if (diff <= 3) {
				fly = true;
				GetComponent<Animator> ().SetBool("fly", true);
			}
		}

		if (fly)
		{
			Vector3 position = this.transform.position;
			position += direction * speed * Time.deltaTime;
			this.transform.position = position;
		}

		Vector3 viewportPos = Camera.main.WorldToViewportPoint(this.transform.position);
		if (viewportPos.x < -0.5f)
		{
			fly = false;
			GetComponent<Animator> ().SetBool ("fly", false);

			TG_ObjectPooler.instance.SaveGameObject (gameObject);
		}
	}
}
