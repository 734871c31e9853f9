/*
 * Moves a pair of flying foes that slide in from both sides of the screen, fire a laser together
 * and slide out again. Only the leader's Update runs, and it moves both itself and its friend
 * along viewport x: currX goes from 1.5 to 0.9 and currX2 from -0.5 to 0.1, with each object's
 * fromFront choosing which of the two it follows. Init must be called on the leader after the
 * friend links are set. It resets state, places both off-screen at the hero's height with the
 * friend a random gap above or below, and collapses both bullets. After the shot the pair slides
 * out and both go back to the pool.
 */
using UnityEngine;

public class TG_EnemySkyController : MonoBehaviour {

    public Animator animator;

    public TG_EnemySkyController friend;
    public bool isLeader;
    public bool fromFront; //is this enemy come from front to back

    Camera camera;

    /// <summary>
    /// Slide speed in viewport widths per second. The 0.6 travel from 1.5 to 0.9 takes 1.2 seconds,
    /// and currX2 covers its equal 0.6 from -0.5 to 0.1 in the same time.
    /// </summary>
    float speed = 0.5f;
    float targetX = 0.9f;
    float targetX2 = 0.1f;
    /// <summary>
    /// currX is the viewport x of the side that enters from the right, and currX2 that of the side
    /// entering from the left. The values 1.5 and -0.5 are half a screen outside.
    /// </summary>
    float currX = 1.5f;
    float currX2 = -0.5f;

    bool reachedTargetX = false;
    bool shot = false;

    bool reachedVanishingX = false;

    float midPosY;
    float gap;

    float shootDelayCounter = 0.0f;
    float delayAfterShootCounter = 0.0f;
    /// <summary>
    /// Seconds the lasers stay out before the pair starts leaving.
    /// </summary>
    float delayAfterShoot = 1.5f;

    public Transform bulletTransform;
    public Animator bulletAnimator;

	// Use this for initialization
    void Start ()
    {
        animator = GetComponentInChildren<Animator> ();
        camera = Camera.main;
	}

    /// <summary>
    /// Restores the entry positions and flags, so a pooled pair reused through Init slides in again
    /// from off-screen.
    /// </summary>
    public void Reset ()
    {
        reachedTargetX = false;
        currX = 1.5f;
        currX2 = -0.5f;
        shootDelayCounter = 0.0f;
        shot = false;
        delayAfterShootCounter = 0.0f;
        reachedVanishingX = false;
    }

    public void Init ()
    {
        if (camera == null)
            camera = Camera.main;

        Reset ();

        gap = Random.Range (5.0f, 7.0f);

        if (TG_PlayerManager.instance.mainCharControl != null)
        {
            Vector3 pos1 = this.transform.position;
            Vector3 pos2 = this.friend.transform.position;

            Vector3 vscale1 = this.transform.localScale;
            Vector3 vscale2 = friend.transform.localScale;

            Vector3 playerViewportPos = camera.WorldToViewportPoint (TG_PlayerManager.instance.mainCharControl.transform.position);

            int rand = Random.Range (0, 2);

            //reset bullet transform scale
            Vector3 bulletScale = bulletTransform.localScale;
            // The bullets are shrunk to 0.01 in x so no laser shows until Update stretches them at
            // the shot.
            bulletScale.x = 0.01f;
            bulletTransform.localScale = bulletScale;

            bulletScale = friend.bulletTransform.localScale;
            bulletScale.x = 0.01f;
            friend.bulletTransform.localScale = bulletScale;

            // rand 0 puts this leader on the right at viewport 1.5 with scale x 1 and the friend
            // on the left at -0.5; rand 1 swaps sides and facings. A depth two units less than the
            // hero's viewport z keeps both slightly nearer the camera than the hero.
            if (rand == 0)
            {
                
                pos1 = camera.ViewportToWorldPoint (new Vector3 (currX, playerViewportPos.y, playerViewportPos.z - 2));

                pos2 = camera.ViewportToWorldPoint (new Vector3 (currX2, playerViewportPos.y, playerViewportPos.z - 2));
                // For example, a hero at viewport y 0.6 puts the friend gap units below; at 0.3
                // the friend goes above instead.
                if (playerViewportPos.y >= 0.4f)
                    pos2.y -= gap;
                else
                    pos2.y += gap;

                vscale1.x = 1;
                vscale2.x = -1;

                fromFront = true;
                friend.fromFront = false;

            }
            else if (rand == 1)
            {
                pos1 = camera.ViewportToWorldPoint (new Vector3 (currX2, playerViewportPos.y, playerViewportPos.z - 2));

                pos2 = camera.ViewportToWorldPoint (new Vector3 (currX, playerViewportPos.y, playerViewportPos.z - 2));
                if (playerViewportPos.y >= 0.4f)
                    pos2.y -= gap;
                else
                    pos2.y += gap;
                vscale1.x = -1;
                vscale2.x = 1;

                fromFront = false;
                friend.fromFront = true;

            }

            // The midpoint of the two heights; for example, a leader at y 4 and a friend at y -2
            // give midPosY 1.
            midPosY = ((pos2.y - pos1.y) * 0.5f) + pos1.y;

            this.transform.localScale = vscale1;
            friend.transform.localScale = vscale2;

            this.transform.position = pos1;
            friend.transform.position = pos2;
        } else
            TG_ObjectPooler.instance.SaveGameObject (this.gameObject);
        
    }

    void UpdatePosY()
    {
        if (TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead)
        {

            Vector3 playerPosition = TG_PlayerManager.instance.mainCharControl.transform.position;

            Vector3 pos1 = this.transform.position;
            Vector3 pos2 = this.friend.transform.position;

            pos1.y = playerPosition.y;

            float tmpGap = midPosY - pos1.y;

            pos2.y = midPosY + tmpGap;

            this.transform.position = pos1;
            friend.transform.position = pos2;
        }
    }

    void UpdatePosX ()
    {
				
		if (!reachedTargetX) {
			// Both values move by the same amount each frame, so when currX reaches 0.9, currX2 is
			// at 0.1. Snapping to the targets removes any overshoot.
			currX -= speed * Time.deltaTime;
			currX2 += speed * Time.deltaTime;
			if (currX <= targetX) {
				reachedTargetX = true;
				currX = targetX;
				currX2 = targetX2;
			}
		}

        if (TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead)
        {
            //move it according to the player
            Vector3 pos1 = this.transform.position;
            Vector3 pos2 = this.friend.transform.position;
            Vector3 playerPosition = TG_PlayerManager.instance.mainCharControl.transform.position;

            Vector3 playerViewportPos = camera.WorldToViewportPoint (playerPosition);

            if (fromFront)
            {
                // Only x is rewritten, so each foe keeps the y it got in Init; the 0.5 viewport y
                // is just a fixed input for the conversion.
                pos1.x = camera.ViewportToWorldPoint (new Vector3 (currX, 0.5f, playerViewportPos.z - 2)).x;
                pos2.x = camera.ViewportToWorldPoint (new Vector3 (currX2, 0.5f, playerViewportPos.z - 2)).x;
            } else
            {
                pos1.x = camera.ViewportToWorldPoint (new Vector3 (currX2, 0.5f, playerViewportPos.z - 2)).x;
                pos2.x = camera.ViewportToWorldPoint (new Vector3 (currX, 0.5f, playerViewportPos.z - 2)).x;
            }

            this.transform.position = pos1;
            friend.transform.position = pos2;

        }

    }

	// Update is called once per frame
	void Update ()
    {

        // The friend's own Update does nothing; the leader moves and fires for both.
        if (!isLeader)
            return;

		UpdatePosX ();

		if (reachedTargetX) {
            if (!shot)
            {
                shootDelayCounter += Time.deltaTime;
                // Firing waits delayEnemySkyBeforeShoot seconds after the pair reaches its
                // targets, and happens once per Init because shot stays true.
                if (shootDelayCounter >= TG_StaticVars.instance.delayEnemySkyBeforeShoot) {
                    shootDelayCounter = 0;
                    animator.SetTrigger ("attack");
                    Vector3 bulletScale = bulletTransform.localScale;
                    // A huge x scale stretches the bullet across the whole screen; the friend's
                    // bullet is stretched the same way.
                    bulletScale.x = 100000;
                    bulletTransform.localScale = bulletScale;

                    friend.animator.SetTrigger ("attack");
                    bulletScale = friend.bulletTransform.localScale;
                    bulletScale.x = 100000;
                    friend.bulletTransform.localScale = bulletScale;

                    shot = true;
                    delayAfterShootCounter = 0;

                    TG_SoundManager.instance.playLaserSound ();


                }
            }

            if (shot)
            {
                delayAfterShootCounter += Time.deltaTime;
                if (delayAfterShootCounter >= delayAfterShoot)
                {
                    if (!reachedVanishingX)
                    {
                        currX += speed * Time.deltaTime;
                        currX2 -= speed * Time.deltaTime;
                        // The exit mirrors the entry: currX goes from 0.9 back to 1.5 in about 1.2
                        // seconds. Then both objects are pooled and the method returns, so the
                        // pooled pair is not moved again.
                        if (currX >= 1.5f)
                        {
                            reachedVanishingX = true;
                            currX = targetX;
                            currX2 = targetX2;

                            TG_ObjectPooler.instance.SaveGameObject (this.gameObject);
                            TG_ObjectPooler.instance.SaveGameObject (friend.gameObject);
                            return;
                        }
                    }

                    // Repositions with the currX just advanced, since UpdatePosX ran earlier this
                    // frame with the old values.
                    if (TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead)
                    {

                        //move it according to the player
                        Vector3 pos1 = this.transform.position;
                        Vector3 pos2 = this.friend.transform.position;
                        Vector3 playerPosition = TG_PlayerManager.instance.mainCharControl.transform.position;

                        Vector3 playerViewportPos = camera.WorldToViewportPoint (playerPosition);

                        if (fromFront)
                        {
                            pos1.x = camera.ViewportToWorldPoint (new Vector3 (currX, 0.5f, playerViewportPos.z - 2)).x;
                            pos2.x = camera.ViewportToWorldPoint (new Vector3 (currX2, 0.5f, playerViewportPos.z - 2)).x;
                        } else
                        {
                            pos1.x = camera.ViewportToWorldPoint (new Vector3 (currX2, 0.5f, playerViewportPos.z - 2)).x;
                            pos2.x = camera.ViewportToWorldPoint (new Vector3 (currX, 0.5f, playerViewportPos.z - 2)).x;
                        }

                        this.transform.position = pos1;
                        friend.transform.position = pos2;
                    }
                }
            }
		}

	}
}
