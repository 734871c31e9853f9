/*
 * A hero of the team. The leader (TG_PlayerManager.allPlayers[0], the scene's player object) runs
 * right on its Rigidbody, lands on roofs through the physics, jumps twice, punches what is in reach
 * and takes the hazards that touch it; the power-up flags change how it moves and fights. Followers
 * are placed on the leader's path by TG_PlayerManager and only count their invincibility down. The
 * leader also moves the tutorial on where the run reaches each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_CharacterController : MonoBehaviour
{
	public float hSpeed;
	public float hSpeedMax = 12f;
	public float hAccelerateSpeed = 6f;
	public float vSpeed = 14f;
	public int jumpMaxNum = 2;
	public float attackRange = 3f;
	public float attackTime = 0.3f;
	public float invincibleTime = 2f;
	public LayerMask hitMask = 1 << 10;	//	foes, obstacles, barrels and missiles

	public bool leader;
	public bool invincible;
	public bool dead;
	public bool bikeOn;
	public bool flyOn;	//	the drone carries the hero
	public bool planeOn;
	public bool horseyOn;
	public bool ufoOn;

	public GameObject balloonChatGameObject;
	public Text balloonChatText;
	public TG_Theme theme;

	[HideInInspector]
	public TG_Costume costume;
	[HideInInspector]
	public int jumpCounter;

	Rigidbody rigidBody;
	BoxCollider box;
	SpriteRenderer body;
	Animator animator;
	bool grounded;
	bool attacking;
	float attackCounter;
	float invincibleCounter;

	void Awake ()
	{
		rigidBody = GetComponent<Rigidbody> ();
		box = GetComponent<BoxCollider> ();
		body = GetComponent<SpriteRenderer> ();
		animator = GetComponent<Animator> ();
	}

	//	the hero wears the costume's preview sprite
	public void SetCostume (TG_Costume newCostume)
	{
		costume = newCostume;
		TG_HeroSelection look = costume != null && costume.costumeSelectionPrefab != null ? costume.costumeSelectionPrefab.GetComponent<TG_HeroSelection> () : null;
		if (look != null && look.character != null && body != null && look.character.GetComponent<SpriteRenderer> () != null)
			body.sprite = look.character.GetComponent<SpriteRenderer> ().sprite;
	}

	void Update ()
	{
		if (invincible)
		{
			invincibleCounter += Time.deltaTime;
			invincible = invincibleCounter < invincibleTime;
			if (body != null)
				body.enabled = !invincible || (int)(invincibleCounter * 10f) % 2 == 0;
		}

		if (!leader || dead)
			return;

		TG_StaticVars sv = TG_StaticVars.instance;
		CheckGround (sv);

		if (sv.gameStarted && sv.tutorialOn && !sv.tutorialPaused)
			CheckTutorial (sv);

		if (!sv.gameStarted)
		{
			rigidBody.velocity = new Vector3 (0f, rigidBody.velocity.y, 0f);
			return;
		}

		Move ();

		if (attacking)
		{
			attackCounter += Time.deltaTime;
			HitInReach ();
			attacking = attackCounter < attackTime;
		}

		if (Camera.main.WorldToViewportPoint (transform.position).y < -0.1f)
			TG_PlayerManager.instance.LeaderFell ();
	}

	void CheckGround (TG_StaticVars sv)
	{
		Bounds b = box.bounds;
		bool wasGrounded = grounded;
		grounded = rigidBody.velocity.y <= 0.01f && Physics.Linecast (b.center, b.center + Vector3.down * (b.extents.y + 0.1f), sv.layerMaskGround);
		if (grounded && !wasGrounded)
		{
			jumpCounter = 0;
			if (sv.gameStarted)
				TG_SoundManager.instance.playLandingSound ();
		}
	}

	void Move ()
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		bool flying = flyOn || planeOn || ufoOn;
		float factor = 1f;
		if (TG_PlayerManager.instance.boost)
			factor = 2f;
		else if (bikeOn)
			factor = 1.5f;
		else if (planeOn)
			factor = 1.3f;
		hSpeed = Mathf.MoveTowards (hSpeed, hSpeedMax * factor, hAccelerateSpeed * Time.deltaTime);

		Vector3 v = rigidBody.velocity;
		rigidBody.useGravity = !flying;
		if (flying)
		{
			//	cruise high over the roofs, but under the ceiling of an inside building ahead
			float flyY = sv.worldMinYAccordingToPlayer + (sv.worldHeightAccordingToPlayer - sv.worldMinYAccordingToPlayer) * 0.65f;
			foreach (TG_Building b in sv.GroundParent.GetComponentsInChildren<TG_Building> ())
				if (b.insideBuilding && b.posStart.x - hSpeed < transform.position.x + 1f && b.posEnd.x > transform.position.x - 1f)
					flyY = Mathf.Min (flyY, b.posEnd.y + sv.GroundParent.GetComponent<TG_BuildingCreator> ().insideHeight * 0.5f);
			v.y = (flyY - transform.position.y) * 3f;
		}
		else if (horseyOn && grounded && v.y <= 0f)
		{
			v.y = vSpeed * 1.3f;
			TG_SoundManager.instance.playHorseBoingSound ();
		}
		v.x = hSpeed;
		v.z = 0f;
		rigidBody.velocity = v;
	}

	public void JumpUI ()
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		if (dead || !Tapped (sv))
			return;

		if (!sv.gameStarted)
		{
			sv.mainMenuBar.Hide ();
			sv.gameStarted = true;
			TG_PlayerManager.instance.StartRun ();
			return;
		}

		Jump ();
	}

	public void Attack ()
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		if (dead || !sv.gameStarted || !Tapped (sv))
			return;

		DoAttack ();
	}

	//	false when the tap went to the tutorial or the game is paused
	bool Tapped (TG_StaticVars sv)
	{
		if (sv.tutorialPaused)
		{
			NextTutorial (sv);
			return false;
		}
		return Time.timeScale > 0.01f;
	}

	void Jump ()
	{
		if (flyOn || planeOn || ufoOn || jumpCounter >= jumpMaxNum)
			return;

		Vector3 v = rigidBody.velocity;
		v.y = vSpeed;
		rigidBody.velocity = v;
		grounded = false;

		if (jumpCounter == 0)
			TG_SoundManager.instance.playJumpSound ();
		else
			TG_SoundManager.instance.playJumpDoubleSound ();
		jumpCounter++;

		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
		if (animator != null)
			animator.SetTrigger ("jump");
	}

	void DoAttack ()
	{
		attacking = true;
		attackCounter = 0f;
		if (animator != null)
			animator.SetTrigger ("attack");
		HitInReach ();
	}

	//	everything hittable from the hero's middle to attackRange ahead of its front
	void HitInReach ()
	{
		Bounds b = box.bounds;
		float half = (b.extents.x + attackRange) * 0.5f;
		Vector3 center = new Vector3 (b.center.x + half, b.center.y, b.center.z);
		foreach (Collider c in Physics.OverlapBox (center, new Vector3 (half, b.extents.y, 5f), Quaternion.identity, hitMask))
			Hit (c, true);
	}

	/// <summary>
	/// Whether c belongs to a foe, obstacle, barrel or missile that can still be hit; with knock it
	/// is hit as TG_Bullet hits it (GotHit, canHit off, sound).
	/// </summary>
	bool Hit (Collider c, bool knock)
	{
		TG_SoundManager sm = TG_SoundManager.instance;
		if (c.CompareTag ("Enemy"))
		{
			TG_EnemyController e = c.GetComponentInParent<TG_EnemyController> ();
			if (e == null || !e.canHit)
				return false;
			if (knock)
			{
				e.GotHit ();
				e.canHit = false;
				sm.playPunchSound ();
			}
			return true;
		}
		if (c.CompareTag ("Obstacle"))
		{
			TG_ObstacleController o = c.GetComponentInParent<TG_ObstacleController> ();
			if (o == null || !o.canHit || o.dead)
				return false;
			if (knock)
			{
				o.GotHit ();
				o.canHit = false;
				sm.playHitObstacleSound ();
			}
			return true;
		}
		if (c.CompareTag ("Barrel"))
		{
			TG_BarrelRigidBody br = c.GetComponentInParent<TG_BarrelRigidBody> ();
			if (br == null || !br.canHit || br.dead)
				return false;
			if (knock)
			{
				br.GotHit ();
				br.canHit = false;
				sm.playHitObstacleSound ();
			}
			return true;
		}
		if (c.CompareTag ("Missile"))
		{
			TG_Missile m = c.GetComponentInParent<TG_Missile> ();
			if (m == null || !m.canHit)
				return false;
			if (knock)
			{
				m.GotHit ();
				m.canHit = false;
				sm.playHitObstacleSound ();
			}
			return true;
		}
		return false;
	}

	void OnCollisionEnter (Collision collision)
	{
		Touch (collision.collider);
	}

	void OnTriggerEnter (Collider other)
	{
		Touch (other);
	}

	//	a hazard touches the hero
	void Touch (Collider c)
	{
		if (!leader || dead || !Hit (c, false))
			return;

		if (attacking || bikeOn || flyOn || ufoOn)
			Hit (c, true);
		else if (invincible)
			return;
		else if (planeOn || horseyOn)
		{
			//	the ride is lost instead of the hero
			TG_PlayerManager.instance.PutPowerUpOff ();
			Hit (c, true);
		}
		else
			GotHit ();
	}

	public void GotHit ()
	{
		if (dead || invincible)
			return;

		if (leader)
			TG_PlayerManager.instance.LeaderHit ();
		else
			MakeInvincible ();
	}

	public void MakeInvincible ()
	{
		invincible = true;
		invincibleCounter = 0f;
	}

	//	the last hero is knocked off the roofs
	public void KnockOut ()
	{
		dead = true;
		box.enabled = false;
		rigidBody.useGravity = true;
		rigidBody.velocity = new Vector3 (-2f, vSpeed, 0f);
		if (animator != null)
			animator.SetBool ("dead", true);
	}

	void CheckTutorial (TG_StaticVars sv)
	{
		TG_TutorialScreen screen = sv.tutorialScreen;
		float x = transform.position.x;
		switch (sv.tutorialStep)
		{
		case 0:
			if (sv.enemyTutorial != null && sv.enemyTutorial.position.x - x < attackRange)
				screen.ShowTapEnemy ();
			break;
		case 1:
			if (sv.coinTutorial != null && sv.coinTutorial.position.x - sv.coinTutorial.GetComponent<BoxCollider> ().size.x * 0.5f - x < attackRange)
				screen.ShowTapCoin ();
			break;
		case 2:
			if (sv.obsTutorial != null && sv.obsTutorial.position.x - x < attackRange)
				screen.ShowTapObstacle ();
			break;
		case 3:
			if (AtGapEdge (sv))
				screen.ShowTapJump ();
			break;
		case 4:
			if (!grounded && rigidBody.velocity.y < vSpeed * 0.5f)
				screen.ShowTapJump2 ();
			break;
		case 5:
			screen.ShowTapFinished ();
			break;
		}
	}

	/// <summary>
	/// On a roof, close to its end, with a gap after it. TG_CreateGrounds adds no roof from step 4
	/// until the tutorial ends, so the jump step also waits for a last roof far enough ahead to
	/// last until then.
	/// </summary>
	bool AtGapEdge (TG_StaticVars sv)
	{
		RaycastHit hit;
		Bounds b = box.bounds;
		if (!grounded || !Physics.Linecast (b.center, b.center + Vector3.down * (b.extents.y + 0.5f), out hit, sv.layerMaskGround))
			return false;

		Transform building = hit.transform.parent;
		TG_Building tb = building != null ? building.GetComponent<TG_Building> () : null;
		if (tb == null || tb.posEnd.x - transform.position.x > attackRange)
			return false;

		Vector3 after = tb.posEnd + Vector3.right * 0.5f;
		if (Physics.Linecast (after + Vector3.up, after + Vector3.down * 200f, sv.layerMaskGround))
			return false;

		Transform grounds = building.parent;
		Transform last = grounds.GetChild (grounds.childCount - 1);
		return last.position.x - transform.position.x > sv.groundCreateMinDistanceFromPlayer + hSpeedMax * 0.5f;
	}

	//	a tap while the tutorial waits: its next text, or at the step's end the step's own action
	void NextTutorial (TG_StaticVars sv)
	{
		if (sv.tutorialScreen.NextTutorial ())
			return;

		sv.tutorialScreen.HideBlind ();
		Time.timeScale = 1f;
		int step = sv.tutorialStep++;
		if (step == 0 || step == 2)
			DoAttack ();
		else if (step == 3 || step == 4)
			Jump ();

		if (sv.tutorialStep > 5)
		{
			sv.tutorialOn = false;
			TG_GameManager.instance.tutorialOn = false;
		}
	}
}
