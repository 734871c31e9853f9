/*
 * Holds the foe prefab lists and spawns pairs of flying foes over time. Update waits until the
 * game has started, the main hero is alive and the tutorial is off, and until the run distance
 * passes a random threshold. From then on a timer calls CreateEnemyInTheSky every
 * delayEnemySkySpawn seconds. CreateEnemyInTheSky takes two flying foes from the pool, links them
 * as friends with the first as leader, and lets the leader's Init place both.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_EnemyManager : MonoBehaviour {

	public static TG_EnemyManager instance;

    //min and max enemy generated for each building roof
    public int minEnemy;
    public int maxEnemy;

    public List<GameObject> enemyPrefabs;
    public List<GameObject> enemySkiesPrefabs;
    public List<GameObject> enemyBarrelPrefabs;

    float enemySkySpawnCounter;

    float randomSpawnEnemySkyDist;

    private void Awake ()
    {
        // A newer instance destroys the previous component and takes over the static reference.
        if (instance != null)
            Destroy (instance);
        instance = this;
    }

    public void CreateEnemyInTheSky ()
    {
        const int totalEnemyPair = 2;

        GameObject[] pairEnemySky = new GameObject[totalEnemyPair];

        for (int i = 0; i < totalEnemyPair; i++)
        {
            int rndIdx = Random.Range(0, enemySkiesPrefabs.Count);
            GameObject enemyPrefab = enemySkiesPrefabs[rndIdx];
            string objectName = enemyPrefab.name;
            GameObject obj = TG_ObjectPooler.instance.GetGameObject(objectName);

            if (obj == null)
                obj = Instantiate(enemyPrefab);

            // Restores the prefab name, since pooled objects are fetched by that name and
            // Instantiate adds a clone suffix.
            obj.name = objectName;

            pairEnemySky[i] = obj;
        }

        for (int i = 0; i < totalEnemyPair; i++)
        {
            TG_EnemySkyController enemyScript = pairEnemySky[i].GetComponent<TG_EnemySkyController>();

            if (i == 0)
            {
                enemyScript.friend = pairEnemySky[1].GetComponent<TG_EnemySkyController>();
                enemyScript.isLeader = true;
            } else if (i == 1)
            {
                enemyScript.friend = pairEnemySky[0].GetComponent<TG_EnemySkyController>();
                enemyScript.isLeader = false;
            }
        }

        TG_EnemySkyController pair1 = pairEnemySky[0].GetComponent<TG_EnemySkyController>();
        pair1.Init();
    }

	// Update is called once per frame
    void Update ()
    {
        if (TG_Statistic.instance != null && TG_StaticVars.instance!=null && TG_StaticVars.instance.gameStarted && TG_PlayerManager.instance.mainCharControl!=null && !TG_PlayerManager.instance.mainCharControl.dead && !TG_StaticVars.instance.tutorialOn)
        {
            if(randomSpawnEnemySkyDist <= 0)
            {
                float baseDist = TG_StaticVars.instance.startSpawningEnemySkyAfterDist;

                // The threshold is drawn between baseDist and baseDist + 3; for example, base 50
                // gives 50 to 53.
                randomSpawnEnemySkyDist = Random.Range(baseDist, baseDist + 3);
            }

            if (TG_Statistic.instance.distanceCurrent > randomSpawnEnemySkyDist)
            {
                enemySkySpawnCounter += Time.deltaTime;

                if (enemySkySpawnCounter >= TG_StaticVars.instance.delayEnemySkySpawn)
                {
                    enemySkySpawnCounter = 0;
                    instance.CreateEnemyInTheSky();

                    float baseDist = TG_StaticVars.instance.startSpawningEnemySkyAfterDist;

                    // The threshold is redrawn from the same base, so the distance check stays
                    // passed and later spawns are paced only by the timer.
                    randomSpawnEnemySkyDist = Random.Range(baseDist, baseDist + 3);
                }
            }
        }
	}

}
