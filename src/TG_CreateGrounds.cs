/*
 * Keeps a chain of rooftop buildings generated ahead of the player in an endless runner, and
 * recycles the buildings that fall behind. Each frame, Update drops the oldest ground once it is
 * well off screen, then calls CreateNext until the newest child is far enough ahead. It also
 * rebases its own x position and counts down to the next inside building. CreateNext chooses what
 * a building carries from the shared TG_StaticVars state: game started, tutorial step, and
 * distance run. It then calls the enemy, obstacle, coin, letter and bird helpers, and finishes
 * with an overlap cleanup. Start must fill the pool before the first generation pass.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TG_CreateGrounds : MonoBehaviour
{
    private TG_Theme theme;

    /// <summary>
    /// Horizontal distance between the newest ground and the player, recomputed before and during
    /// each generation pass.
    /// </summary>
    private float distCounter = 0;
    public GameObject player = null;

    /// <summary>
    /// Seconds to wait before an inside building may be generated; it is re-rolled between the min
    /// and max in TG_StaticVars each time the timer fires.
    /// </summary>
    public float delayBeforeCreateInsideBuilding = 10f;
    private TG_BuildingCreator buildingCreator;
    private GameObject currBuilding;

    /// <summary>
    /// Seconds counted toward delayBeforeCreateInsideBuilding; it only advances while no inside
    /// building is pending.
    /// </summary>
    private float delayCounter = 0;
    /// <summary>
    /// Set by the Update timer and cleared by CreateNext once it has spent it on an inside
    /// building.
    /// </summary>
    private bool ableToCreateInsideBuilding = false;

    private TG_EnemyCreator enemyCreator;
    private TG_ObstacleCreator obstacleCreator;
  
    // Use this for initialization
    void Start()
    {
        theme = TG_ThemeManager.instance.currentTheme;
        // With gameStarted false, the first buildings come out plain, with no enemies, coins or
        // letters.
        TG_StaticVars.instance.gameStarted = false;
        player = TG_StaticVars.instance.player;
        enemyCreator = GetComponent<TG_EnemyCreator>();
        obstacleCreator = GetComponent<TG_ObstacleCreator>();
        buildingCreator = GetComponent<TG_BuildingCreator>();
        delayBeforeCreateInsideBuilding = UnityEngine.Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax);

        // The pool is filled before the first buildings are requested, so CreateNext can draw from
        // it.
        InitPooler();
        CheckDistanceAndCreateGrounds();
    }
  
    protected void InitPooler()
    {
        // Four rounds of regular buildings and two of inside buildings are built only so they can
        // be put straight into the pool below.
        buildingCreator.CreateAll();
        buildingCreator.CreateAll();
        buildingCreator.CreateAll();
        buildingCreator.CreateAll();
        buildingCreator.CreateAllInside();
        buildingCreator.CreateAllInside();
        // The loop runs until this transform has no children, so it relies on SaveGameObject
        // taking each ground out from under this transform. Grand-children are saved first, from
        // the last index down, and then the ground itself.
        while (this.transform.childCount > 0)
        {
            Transform childTransform = this.transform.GetChild(0);
            int childTransformCount = childTransform.transform.childCount - 1;
            for (int i = childTransformCount; i >= 0; i--)
            {
                Transform child = childTransform.transform.GetChild(i);
                TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
            }
            TG_ObjectPooler.instance.SaveGameObject(childTransform.gameObject);
        }

        enemyCreator.InitPooler();
        obstacleCreator.InitPooler();
    }

    protected void CreateNext()
    {
        // Before the game starts, only bare buildings are produced.
        if (!TG_StaticVars.instance.gameStarted)
        {
            currBuilding = buildingCreator.CreateBuilding(-1, true, true, true);
        }
        else if (TG_StaticVars.instance.tutorialOn)
        {
            // Tutorial steps 0, 1 and 2 add enemies, a coin layout and obstacles respectively;
            // step 3 gets a bare building. From step 4 on, this branch builds nothing.
            if (TG_StaticVars.instance.tutorialStep < 4)
            {
                currBuilding = buildingCreator.CreateBuilding(-1, true, true, true);
                if (TG_StaticVars.instance.tutorialStep == 0) { 
                enemyCreator.CreateEnemies(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                }
                if(TG_StaticVars.instance.tutorialStep == 1)
                {
                    CreateLayoutCoins(currBuilding);
                }
                if(TG_StaticVars.instance.tutorialStep == 2)
                {
                    obstacleCreator.CreateObstacles(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                }
            }
        }
        else
        {
            // Inside buildings never receive a letter; only the regular branch leaves this flag
            // true.
            bool createLetter = true;
            if (ableToCreateInsideBuilding)
            {
                createLetter = false;
                currBuilding = buildingCreator.CreateInsideBuilding(-1);
                ableToCreateInsideBuilding = false;
                enemyCreator.CreateEnemies(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                // Barrel enemies start only once the current run distance passes the configured
                // threshold, and the check is repeated in both branches.
                if (TG_Statistic.instance.distanceCurrent > TG_StaticVars.instance.startSpawningEnemyBarrelAfterDist)
                {
                    enemyCreator.CreateEnemyBarrel(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                }
                obstacleCreator.CreateObstacles(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
            }
            else
            {
                currBuilding = buildingCreator.CreateBuilding(-1, true, true, true);
                enemyCreator.CreateEnemies(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                if (TG_Statistic.instance.distanceCurrent > TG_StaticVars.instance.startSpawningEnemyBarrelAfterDist)
                {
                    enemyCreator.CreateEnemyBarrel(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                }
                obstacleCreator.CreateObstacles(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
                // Range(0, 100) gives 0..99, and 31..99 pass the test, so birds appear over about
                // 69% of regular buildings.
                int rndBirds = UnityEngine.Random.Range(0, 100);
                if (rndBirds > 30)
                {
                    CreateBirds();
                }
            }
            // Overlaps are cleared before any coins are laid, so coin paths and layouts are built
            // on the final enemy and obstacle set.
            DestroyOverlappedObjects(currBuilding);
            // The very first building has no predecessor, so no connecting arc is drawn for it.
            if (buildingCreator.prevBuilding != null)
            {
                CreateConnectingCoins(buildingCreator.prevBuilding, currBuilding);
            }
            CreateLayoutCoins(currBuilding);
            if (createLetter)
            {
                CreateLetter(currBuilding);
            }
        }
    }

    protected void CreateLetter(GameObject building)
    {
        // Once the tutorial coin layout exists, no more letters appear during the tutorial.
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.coinTutorial != null)
        {
            return;
        }

        // In tutorial step 1 every chance, spacing and vehicle check below is skipped, and a
        // letter is always placed.
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 1)
        {
        }
        else
        {
            // A roll above textChanceAppears cancels the letter, so a value of 30 lets rolls 0..30
            // through, about 31% of the time.
            if (UnityEngine.Random.Range(0, 100) > TG_StaticVars.instance.textChanceAppears)
            {
                return;
            }
            // No letter is placed once textIndex has reached the end of textCurrent.
            if (TG_StaticVars.instance.textIndex >= TG_StaticVars.instance.textCurrent.Length)
            {
                return;
            }
            if (TG_PlayerManager.instance.mainCharControl != null && TG_PlayerManager.instance.mainCharControl.flyOn == true)
            {
                return;
            }
            if (TG_PlayerManager.instance.mainCharControl != null && (TG_PlayerManager.instance.mainCharControl.bikeOn == true || TG_PlayerManager.instance.mainCharControl.planeOn == true || TG_PlayerManager.instance.mainCharControl.horseyOn == true))
            {
                return;
            }
            // Letters are spaced by comparing this building's middle with the x of the last placed
            // letter. For example, with the last letter at 40, a middle at 55 and createTextEvery
            // 20, the gap of 15 cancels the letter.
            float charterDist = building.GetComponent<TG_Building>().posMid.x - TG_StaticVars.instance.lastTextPosX;
            if (charterDist < TG_StaticVars.instance.createTextEvery)
            {
                return;
            }
        }

        TG_Building b = building.GetComponent<TG_Building>();
        GameObject layoutPrefab = TG_StaticVars.instance.textPrefab;
        float layoutWidth = layoutPrefab.GetComponent<BoxCollider>().size.x;
        float coinSize = TG_StaticVars.instance.coinSize;
        float startPosX = b.posStart.x + coinSize + layoutWidth * 0.35f;
        float endPosX = b.posEnd.x - coinSize - layoutWidth * 0.35f;
        float posX = b.posMid.x;
        // The letter floats 5 units above the roof end height, centred on the building.
        float posY = b.posEnd.y + 5f;
        GameObject layout = TG_ObjectPooler.instance.GetGameObject(layoutPrefab.name);
        // A pooled letter is reused when one is available; otherwise the prefab is instantiated
        // and the name is set so it can be pooled again later.
        if (layout == null)
        {
            layout = UnityEngine.Object.Instantiate(layoutPrefab, new Vector3(posX, posY, 0f), Quaternion.identity);
        }
        layout.name = layoutPrefab.name;
        Vector3 pos = layout.transform.position;
        pos.x = posX;
        pos.y = posY;
        pos.z = 0f;
        layout.transform.position = pos;
        layout.transform.rotation = Quaternion.identity;
        layout.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
        TG_Letter t = layout.GetComponent<TG_Letter>();
        // Shows the single character at textIndex and records this x, so the spacing check above
        // measures from it next time. textIndex itself is not advanced here.
        t.text.text = TG_StaticVars.instance.textCurrent.Substring(TG_StaticVars.instance.textIndex, 1);
        TG_StaticVars.instance.lastTextPosX = posX;
    }

    protected void CreateLayoutCoins(GameObject building)
    {
        // After the tutorial layout has been recorded, no further coin layouts are placed during
        // the tutorial.
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.coinTutorial != null)
        {
            return;
        }

        //Normal Coin Layout
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 1)
        {
        }
        else if (UnityEngine.Random.Range(0, 10) < 5)
        {
            return;
        }
        int rnd = UnityEngine.Random.Range(0, TG_StaticVars.instance.coinLayoutPrefabs.Count);
        // The tutorial always uses the first layout prefab, so the power-up position below is
        // predictable.
        if (TG_StaticVars.instance.tutorialOn)
        {
            rnd = 0; //First layout
        }
        TG_Building b = building.GetComponent<TG_Building>();
        GameObject layoutPrefab = TG_StaticVars.instance.coinLayoutPrefabs[rnd];
        float layoutWidth = layoutPrefab.GetComponent<BoxCollider>().size.x;
        float coinSize = TG_StaticVars.instance.coinSize;
        float startPosX = b.posStart.x + coinSize + layoutWidth * 0.35f;
        float endPosX = b.posEnd.x - coinSize - layoutWidth * 0.35f;
        float posX = b.posMid.x;
        float posY = b.posEnd.y;
        // Unlike letters and power-ups, layouts are always newly instantiated rather than taken
        // from the pool.
        GameObject layout = UnityEngine.Object.Instantiate(layoutPrefab, new Vector3(posX, posY, 0f), Quaternion.identity);
        layout.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
      
        int rnd2 = UnityEngine.Random.Range(0, 100);
        bool createPowerUp = false;
        // A power-up has a 25% chance, and only while no power-up is active for the player.
        if (rnd2 < 25 && TG_PlayerManager.instance.powerUpOn == false)
        {
            createPowerUp = true;
        }

        // The first step-1 tutorial layout always gets a power-up and is stored in coinTutorial.
        // That stored value is what stops later layouts and letters during the tutorial.
        if(TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 1 && TG_StaticVars.instance.coinTutorial == null)
        {
            createPowerUp = true;

            TG_StaticVars.instance.coinTutorial = layout.transform;
        }

        if (createPowerUp && TG_PlayerManager.instance.mainCharControl.flyOn == false)
        {
            // The power-up takes the place of one coin in the layout's first child group: a random
            // coin normally, the last coin in the tutorial. The replaced coin goes back to the
            // pool.
            GameObject coinGroup = layout.transform.GetChild(0).gameObject;
            rnd = UnityEngine.Random.Range(0, coinGroup.transform.childCount);
            Transform tColl = coinGroup.transform.GetChild(rnd);
            if (TG_StaticVars.instance.tutorialOn)
            {
                tColl = coinGroup.transform.GetChild(coinGroup.transform.childCount - 1);
            }
            string pName = TG_StaticVars.instance.powerupPrefab.name;
            GameObject powerUp = TG_ObjectPooler.instance.GetGameObject(pName);
            if (powerUp == null)
            {
                powerUp = UnityEngine.Object.Instantiate(TG_StaticVars.instance.powerupPrefab, tColl.position, Quaternion.identity);
            }
            powerUp.transform.position = tColl.position;
            powerUp.transform.rotation = Quaternion.identity;
            powerUp.name = pName;
            powerUp.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
            TG_ObjectPooler.instance.SaveGameObject(tColl.gameObject);
            powerUp.GetComponent<TG_PowerUp>().Reset();
        }
    }

    protected void CreateConnectingCoins(GameObject building1, GameObject building2)
    {
        // Connecting coins are only drawn while the character runs at full horizontal speed,
        // because the arc below is simulated from hSpeedMax.
        if (TG_PlayerManager.instance.mainCharControl.hSpeed < TG_PlayerManager.instance.mainCharControl.hSpeedMax)
        {
            return;
        }

        int rnd = UnityEngine.Random.Range(0, 100);
        bool createPowerUp = false;
        if (rnd < 25 && TG_PlayerManager.instance.powerUpOn == false)
        {
            createPowerUp = true;
        }

        //U Layout Path - Normal Coin Layout
        TG_Building b1 = building1.GetComponent<TG_Building>();
        TG_Building b2 = building2.GetComponent<TG_Building>();
        // No arc is drawn when either building is an inside building.
        if (b1.insideBuilding || b2.insideBuilding)
        {
            return;
        }
        float speedX = TG_PlayerManager.instance.mainCharControl.hSpeedMax;
        float speedY = TG_PlayerManager.instance.mainCharControl.vSpeed;
        float gravity = Physics.gravity.y * 1f;

        // Launch velocity is taken one unit below the character's max horizontal and vertical
        // speed, which keeps the coin path slightly inside the real jump.
        Vector2 x = new Vector2(speedX - 1f, 0f);
        Vector2 y = new Vector2(0f, speedY - 1f);
        Vector2 force = x + y;
        Vector2 forceNorm = new Vector2(force.x, force.y);
        forceNorm.Normalize();
        float forceMag = force.magnitude;

        // The arc starts at the end of the previous roof and ends when it drops to the start
        // height of the new one.
        Vector2 currentPos = b1.posEnd;
        Vector2 targetPos = b2.posStart;
        Vector2 mid = (targetPos - currentPos) * 0.5f;
        mid = mid + currentPos;

        bool reached = false;
        // delta = fixedFrame / forceMag, and each step moves forceNorm * forceMag * delta, so
        // every step covers exactly 2 units along the current direction. For example, a force of
        // (10, 10) has magnitude ≈14.14, so delta ≈0.141 and the step is ≈(1.41, 1.41).
        float fixedFrame = 2f;
        float delta;
        float bestPointY = -10000f;
        bool gravityChange = false;
        bool gravityApply = false;
        GameObject coinParent = new GameObject();
        coinParent.name = "coinParent";
        coinParent.AddComponent<TG_CoinsController>();
        coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
        // Coins are reparented with world positions kept, so the parent's own position does not
        // shift them.
        coinParent.transform.position = targetPos;
        float coinSize = TG_StaticVars.instance.coinSize;
        while (true)
        {
            delta = fixedFrame / forceMag;
            currentPos.x += forceNorm.x * forceMag * delta;
            currentPos.y += forceNorm.y * forceMag * delta;

            // bestPointY tracks the highest point so far; the first step that comes out lower
            // marks the apex as reached.
            if (bestPointY < currentPos.y)
            {
                bestPointY = currentPos.y;
            }
            else if (bestPointY > currentPos.y)
            {
                reached = true;
            }

            if (reached)
            {
                // The decision at the apex is made once per arc. A climb of 3 units or more always
                // gets a second boost. Otherwise Range(0, 5) <= 1 gives a 40% chance, which is
                // cancelled when the start roof is at height 4 or above.
                if (b2.posStart.y - b1.posEnd.y >= 3f && gravityChange == false)
                {
                    gravityChange = true;
                    gravityApply = true;
                }
                else if (gravityChange == false)
                {
                    gravityChange = true;
                    if (UnityEngine.Random.Range(0, 5) <= 1)
                    {
                        gravityApply = true;
                    }
                    else
                    {
                        gravityApply = false;
                    }

                    if (b1.posEnd.y >= 4f)
                    {
                        gravityApply = false;
                    }
                }

                // The boost undoes the last step and restarts from the apex with a fresh upward
                // force, two units below max speed, so the path rises again. reached is cleared,
                // so the loop cannot end on this pass.
                if (gravityApply == true)
                {
                    reached = false;
                    currentPos.x -= forceNorm.x * forceMag * delta;
                    currentPos.y -= forceNorm.y * forceMag * delta;
                    x.Set(speedX - 2f, 0f);
                    y.Set(0f, speedY - 2f);
                    force = x + y;
                    forceNorm.Set(force.x, force.y);
                    forceNorm.Normalize();
                    forceMag = force.magnitude;
                }

                // The loop ends only after the apex, once the path has come down to the target
                // roof height.
                if (currentPos.y <= targetPos.y && reached)
                {
                    break;
                }
            }

            if (gravityApply == false)
            {
                // Gravity is added to the vertical force each step. With gravity -9.81 and delta
                // ≈0.141, a vertical force of 10 drops to about 8.61 after one step.
                force.y = force.y + (gravity * delta);
                forceMag = force.magnitude;
                forceNorm.Set(force.x, force.y);
                forceNorm.Normalize();

                // On the way down, points where a coin would dip below the target roof are skipped
                // instead of placed.
                if ((currentPos.y - (coinSize / 2f) < targetPos.y) && reached)
                {
                    continue;
                }

                //Coins
                string cName = TG_StaticVars.instance.coinPrefab.name;
                GameObject coin = TG_ObjectPooler.instance.GetGameObject(cName);
                if (coin == null)
                {
                    coin = UnityEngine.Object.Instantiate(TG_StaticVars.instance.coinPrefab, new Vector3(currentPos.x, currentPos.y, 0f), Quaternion.identity);
                }
                coin.name = cName;
                coin.transform.position = new Vector3(currentPos.x, currentPos.y, 0f);
                coin.transform.rotation = Quaternion.Euler(0, 0, 0);
                coin.transform.SetParent(coinParent.transform, true);
                coin.GetComponent<TG_Coin>().Reset();

            }
            else
            {
                // On the boost step no gravity is applied and no coin is placed; the flag is
                // cleared so the next step follows the new force.
                gravityApply = false;
            }
        }

        if (createPowerUp && TG_PlayerManager.instance.mainCharControl.flyOn == false)
        {
            // As with layouts, the power-up replaces a random coin on the arc, and that coin goes
            // back to the pool.
            int rnd2 = UnityEngine.Random.Range(0, coinParent.transform.childCount);
            Transform tColl = coinParent.transform.GetChild(rnd2);
            string pName = TG_StaticVars.instance.powerupPrefab.name;
            GameObject powerUp = TG_ObjectPooler.instance.GetGameObject(pName);
            if (powerUp == null)
            {
                powerUp = UnityEngine.Object.Instantiate(TG_StaticVars.instance.powerupPrefab, tColl.position, Quaternion.identity);
            }
            powerUp.transform.position = tColl.position;
            powerUp.transform.rotation = Quaternion.identity;
            powerUp.name = pName;
            powerUp.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
            TG_ObjectPooler.instance.SaveGameObject(tColl.gameObject);
            powerUp.GetComponent<TG_PowerUp>().Reset();
        }
    }

    protected void DestroyOverlappedObjects(GameObject building)
    {
        // Three passes run, each with the same 4-unit distance: enemy against obstacle, enemy
        // against enemy, and obstacle against obstacle. All loops go from the highest index down,
        // so List.Remove does not shift elements that are still to be visited.
        int enemyCount,obsCount;
        TG_Building b = building.GetComponent<TG_Building>();

        //remove objects if it overlaps each other
        enemyCount = b.enemies.Count;
        for (int i = enemyCount - 1; i >= 0; i--)
        {
            obsCount = b.obstacles.Count;
            for (int j = obsCount - 1; j >= 0; j--)
            {
                if (b.enemies[i] == null || b.obstacles[j] == null)
                {
                    continue;
                }
                Transform enemy = b.enemies[i].transform;
                Transform obstacle = b.obstacles[j].transform;
                if (enemy == null || obstacle == null)
                {
                    continue;
                }

                float dist = Vector2.Distance(enemy.position, obstacle.position);
                if (dist <= 4f)
                {
                    int rnd = UnityEngine.Random.Range(0, 2);
                    
                    // Barrel-pushing enemies always survive an enemy-obstacle clash; for other
                    // enemies a coin flip decides which of the two is destroyed.
                    if(enemy.gameObject.GetComponent<TG_EnemyPushBarrel>() != null)
                    {
                        rnd = 0;
                    }

                    if (rnd == 0)
                    {
                        b.obstacles.Remove(obstacle.gameObject);
                        Destroy(obstacle.gameObject);
                    }
                    else
                    {
                        TG_EnemyPushBarrel barrel = enemy.gameObject.GetComponent<TG_EnemyPushBarrel>();
                        if(barrel != null && barrel.barrel != null)
                        {
                            Destroy(barrel.barrel);
                        }
                        // Once the enemy is removed, the inner loop stops, because index i no
                        // longer refers to it.
                        b.enemies.Remove(enemy.gameObject);
                        Destroy(enemy.gameObject);
                        break;
                    }
                }
            }
        }

        //for enemies
        enemyCount = b.enemies.Count;
        for (int i = enemyCount - 1; i >= 0; i--)
        {
            // Each enemy is compared only with lower indices, and in a close pair the higher-index
            // enemy is removed together with its barrel.
            for (int j = i - 1; j >= 0; j--)
            {
                if (j == i)
                {
                    continue;
                }
                Transform e1 = b.enemies[i].transform;
                if(j < 0 || b.enemies[j] == null)
                {
                    continue;
                }
                Transform e2 = b.enemies[j].transform;
                if(e1 == null || e2 == null)
                {
                    continue;
                }

                float dist = Vector2.Distance(e1.position, e2.position);
                if (dist <= 4f)
                {
                    TG_EnemyPushBarrel barrel = e1.gameObject.GetComponent<TG_EnemyPushBarrel>();
                    if(barrel != null && barrel.barrel != null)
                    {
                        Destroy(barrel.barrel);
                    }
                    b.enemies.Remove(e1.gameObject);
                    Destroy(e1.gameObject);
                    break;
                }
            }
        }

        //for obstacles
        obsCount = b.obstacles.Count;
        for (int i = obsCount - 1; i >= 0; i--)
        {
            // Same rule for obstacles: the higher-index obstacle of any pair within 4 units is
            // removed.
            for (int j = i - 1; j >= 0; j--)
            {
                if (j == i)
                {
                    continue;
                }
                Transform e1 = b.obstacles[i].transform;
                Transform e2 = b.obstacles[j].transform;
                if(e1 == null || e2 == null)
                {
                    continue;
                }

                float dist = Vector2.Distance(e1.position, e2.position);
                if (dist <= 4f)
                {
                    b.obstacles.Remove(e1.gameObject);
                    Destroy(e1.gameObject);
                    break;
                }
            }
        }
    }

    protected void CreateBirds()
    {
        if (currBuilding != null)
        {
            if (theme.birdPrefabs != null && theme.birdPrefabs.Count > 0)
            {
                // Range(5, 20) with integers gives between 5 and 19 birds.
                int howManyBirds = UnityEngine.Random.Range(5, 20);
                float buildingWidth = currBuilding.GetComponentInChildren<MeshRenderer>().bounds.size.x;
                int len = theme.birdPrefabs.Count;
                for (int i = 0; i < howManyBirds; i++)
                {
                    int rnd = UnityEngine.Random.Range(0, len);
                    string name = theme.birdPrefabs[rnd].name;
                    GameObject bird = TG_ObjectPooler.instance.GetGameObject(name);
                    if (bird == null)
                    {
                        bird = Instantiate(theme.birdPrefabs[rnd]);
                    }
                    bird.name = name;
                    Vector3 pos;
                    pos = bird.transform.position;
                    // Birds stand at the building's base height raised by half the sprite height,
                    // scattered over the building's width, with a small random z so they overlap
                    // in varied order.
                    pos.y = currBuilding.transform.position.y;
                    pos.y += bird.GetComponent<SpriteRenderer>().bounds.size.y * 0.5f;
                    pos.z = UnityEngine.Random.Range(-0.5f, 0.5f);
                    float startX = currBuilding.transform.position.x - buildingWidth * 0.5f;
                    pos.x = UnityEngine.Random.Range(startX, startX + buildingWidth);
                    bird.transform.position = pos;
                    bird.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
                }
            }
        }
    }
    
    protected void CheckDistanceAndCreateGrounds()
    {
        if (TG_Statistic.instance == null)
        {
            return;
        }
        if (player == null)
        {
            return;
        }
        // The last child is treated as the newest ground, so its distance from the player decides
        // whether more are needed; with no children the distance is 0 and generation starts at
        // once.
        if (this.transform.childCount > 0)
        {
            GameObject lastChild = this.transform.GetChild(this.transform.childCount - 1).gameObject;
            distCounter = Mathf.Abs(lastChild.transform.position.x - player.transform.position.x);
        }
        else
        {
            distCounter = 0;
        }

        // Buildings are added until currBuilding is at least groundCreateMinDistanceFromPlayer
        // away from the player horizontally.
        while (distCounter < TG_StaticVars.instance.groundCreateMinDistanceFromPlayer)
        {
            CreateNext();
            distCounter = Mathf.Abs(currBuilding.transform.position.x - player.transform.position.x);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Recycling runs first, then generation, then rebasing. The distance check therefore reads
        // the children that remain after this frame's cleanup.
        UpdateGround();
        CheckDistanceAndCreateGrounds();
        ResetPosition();

        // The inside-building timer only runs in the main game, and pauses while a pending inside
        // building has not been built yet.
        if (ableToCreateInsideBuilding == false && TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.tutorialOn)
        {
            delayCounter += (Time.deltaTime);
            if (delayCounter >= delayBeforeCreateInsideBuilding)
            {
                delayCounter = 0f;
                ableToCreateInsideBuilding = true;
                delayBeforeCreateInsideBuilding = UnityEngine.Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax);
            }
        }
    }

    protected virtual void UpdateGround()
    {
        // Only the oldest child, index 0, is checked, so at most one ground is recycled per frame.
        if (this.transform.childCount > 0)
        {
            Transform t = this.transform.GetChild(0);
            float width = t.gameObject.GetComponentInChildren<MeshRenderer>().bounds.size.x;
            Vector3 srcPos = t.position;
            // The test uses the ground's right edge. A viewport x below -0.5 means that edge is
            // half a screen width past the left side of the camera.
            srcPos.x += (width / 2f);
            Vector3 pos = Camera.main.WorldToViewportPoint(srcPos);
            if (pos.x < -0.5f)
            {
                int len = t.transform.childCount - 1;
                for (int i = len; i >= 0; i--)
                {
                    Transform child = t.transform.GetChild(i);
                    TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
                }
                TG_ObjectPooler.instance.SaveGameObject(t.gameObject);
            }
        }
    }

    protected void ResetPosition()
    {
        // Beyond 100 units, this object is moved back to x = 0 and each child is shifted by the
        // removed amount. For example, at x = 120 the parent goes to 0 and a child at world x 130
        // ends at world x 130 again, so only local offsets change.
        if (Mathf.Abs(this.transform.position.x) > 100f)
        {
            Vector3 pos = this.transform.position;
            float xReduced = pos.x;
            pos.x = 0;
            this.transform.position = pos;

            int len = this.transform.childCount;
            for (int i = 0; i < len; i++)
            {
                Transform child = this.transform.GetChild(i);
                pos = child.position;
                pos.x += xReduced;
                child.position = pos;
            }
        }
    }

    private void OnDestroy()
    {
        // If the pooler is already gone, for example during scene teardown, nothing is reset.
        if (TG_ObjectPooler.instance == null)
        {
            return;
        }
        TG_ObjectPooler.instance.Reset();
    }
}
