/*
 * A ground foe that holds a barrel and rolls it at the hero once. Reset and CreateBarrel attach a
 * barrel at barrelPlaceholder and clear the attack flag. Update, after the base checks, fires the
 * attack animation when the hero comes within range and hands the barrel to animEvent, whose
 * GiveSpeedToBarrel starts it rolling.
 */
using UnityEngine;

public class TG_EnemyPushBarrel : TG_EnemyController {

    public GameObject barrelPrefab;
    public Transform barrelPlaceholder;

    public GameObject barrel;
    public TG_EnemyPushBarrelAnimationEvent animEvent;

    bool alreadyAttack = false;

    // Use this for initialization
    protected override void Start () {
        base.Start ();
    }

    public void Reset ()
    {
        string barrelName = barrelPrefab.name;
        barrel = TG_ObjectPooler.instance.GetGameObject (barrelName);

        if (barrel == null)
            barrel = Instantiate (barrelPrefab);

        barrel.name = barrelName;
        // Parenting to the placeholder with local coordinates kept puts the barrel on the
        // placeholder. Reparenting under ObjectParent with world position kept leaves it there, no
        // longer moving with the foe.
        barrel.transform.SetParent (barrelPlaceholder, false);
        barrel.transform.SetParent (TG_StaticVars.instance.ObjectParent.transform, true);
        alreadyAttack = false;

        TG_Barrel barrelScript = barrel.GetComponent<TG_Barrel> ();
        barrelScript.Reset ();
    }

    public void CreateBarrel ()
    {
        string barrelName = barrelPrefab.name;
        barrel = Instantiate (barrelPrefab);

        barrel.name = barrelName;
        barrel.transform.SetParent (barrelPlaceholder, false);
        barrel.transform.SetParent (TG_StaticVars.instance.ObjectParent.transform, true);
        alreadyAttack = false;

        TG_Barrel barrelScript = barrel.GetComponent<TG_Barrel> ();
        barrelScript.Reset ();
    }

    // Update is called once per frame
    protected override void Update () {
        base.Update ();

        if (barrel != null && !alreadyAttack && TG_PlayerManager.instance != null && TG_PlayerManager.instance.mainCharControl != null)
        {
            Vector3 playerPosition = TG_PlayerManager.instance.mainCharControl.transform.position;

            // Only the x gap counts: a foe at 30, a hero at 22 and a threshold of 10 give 8 < 10,
            // and the attack fires once until the next Reset.
            if (transform.position.x - playerPosition.x < TG_StaticVars.instance.enemyBarrelDistToPlayerBeforeShooting) //shoot the barrel to the player!
            {
                animEvent.barrelScript = barrel.GetComponentInChildren<TG_Barrel> ();
                animator.SetTrigger ("attack");
                alreadyAttack = true;
            }
        }
    }
}
