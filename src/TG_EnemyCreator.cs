/*
 * Fills the object pool at start-up and places foes on building roofs. InitPooler makes four
 * copies of every ground-foe prefab and every barrel-pusher prefab, and pools each pusher together
 * with a barrel it creates. CreateEnemies and CreateEnemyBarrel take foes from the pool by prefab
 * name, instantiating only when the pool has none. They parent each foe under ObjectParent, set it
 * at a random spot one unit above the roof, and add it to the building's enemies list.
 */
using UnityEngine;

public class TG_EnemyCreator : MonoBehaviour {

	public void InitPooler()
	{

        // j runs from 0 to 3, giving four passes and four pooled copies of each prefab.
        for (int j = 0; j <= 3; j++) {
            int i = 0;
            int totalEnemyPrefab = TG_EnemyManager.instance.enemyPrefabs.Count;
            for (i = 0; i < totalEnemyPrefab; i++)
            {
                GameObject enemyPrefab = TG_EnemyManager.instance.enemyPrefabs[i];
                GameObject enemy = Instantiate(enemyPrefab);
                TG_ObjectPooler.instance.SaveGameObject(enemy);
            }

            //===========================instantiate enemy barrel

            i = 0;
            int totalEnemyBarrelPrefab = TG_EnemyManager.instance.enemyBarrelPrefabs.Count;
            for (i = 0; i < totalEnemyBarrelPrefab; i++)
            {
                GameObject enemyBarrelPrefab = TG_EnemyManager.instance.enemyBarrelPrefabs[i];
                GameObject enemy = Instantiate(enemyBarrelPrefab);
                TG_EnemyPushBarrel pushBarrel = enemy.GetComponent<TG_EnemyPushBarrel>();
                // CreateBarrel always instantiates a fresh barrel, so the pool gets a barrel for
                // each pusher as well as the pusher itself.
                pushBarrel.CreateBarrel();
                TG_ObjectPooler.instance.SaveGameObject(pushBarrel.barrel);
                TG_ObjectPooler.instance.SaveGameObject(enemy);
            }
        }

	}

	public void CreateEnemies(GameObject roof, GameObject building)
	{
        // During the tutorial, once the tutorial foe exists, no more foes are placed.
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.enemyTutorial != null)
            return;

        TG_Building tg_building = building.GetComponent<TG_Building>();

		// Integer Random.Range excludes the maximum, so a roof gets minEnemy to maxEnemy - 1 foes
		// when maxEnemy is larger.
		int rand = Random.Range (TG_EnemyManager.instance.minEnemy, TG_EnemyManager.instance.maxEnemy);
		MeshRenderer roofRender = roof.GetComponent<MeshRenderer> ();
		// Roof edges come from the mesh bounds width. For example, a roof centred at x 10 and 8
		// wide spans 6 to 14; a 2-wide sprite is then placed between 7 and 13 so it never hangs
		// over an edge.
		float roofLeftPosX = roof.transform.position.x - roofRender.bounds.size.x * 0.5f;
		float roofRightPosX = roof.transform.position.x + roofRender.bounds.size.x * 0.5f;
		float posY = roof.transform.position.y + 1;

        //reduce rand if it's tutorial or at step start
        if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 0) {
            //do something here, because the tutorial is at the start
            rand = 1;
        }

		float i = 0;
		while (i < rand) {
			int randIndex = Random.Range (0, TG_EnemyManager.instance.enemyPrefabs.Count);

			GameObject enemyPrefab = TG_EnemyManager.instance.enemyPrefabs[randIndex];
			string enemyName = enemyPrefab.name;

            GameObject enemy = TG_ObjectPooler.instance.GetGameObject (enemyName);

            if (enemy == null)
                enemy = Instantiate (enemyPrefab);

            // Rotation is reset because knocked-out foes come back to the pool spun.
            enemy.transform.rotation = Quaternion.identity;

            enemy.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

            Vector3 enemyPosition = enemy.transform.localPosition;
            enemyPosition.Set(0,0,0);
            enemy.transform.localPosition = enemyPosition;

            TG_EnemyController enemyController = enemy.GetComponent<TG_EnemyController>();
            if (enemyController != null)
                enemyController.Reset ();

            float enemySize = enemy.GetComponentInChildren<SpriteRenderer> ().bounds.size.x;

			enemyPosition.x = Random.Range (roofLeftPosX + enemySize * 0.5f, roofRightPosX - enemySize * 0.5f);
			enemyPosition.y = posY;

            enemy.transform.position = enemyPosition;

            i++;
            tg_building.enemies.Add (enemy);

            // The first foe placed at tutorial step 0 becomes enemyTutorial, which also stops
            // later calls through the early return at the top.
            if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 0 && TG_StaticVars.instance.enemyTutorial == null) {
                TG_StaticVars.instance.enemyTutorial = enemy.transform;
            }
        }
	}


    public void CreateEnemyBarrel(GameObject roof, GameObject building)
    {
        TG_Building tg_building = building.GetComponent<TG_Building>();

        //calculate how many enemy barrel should be created


        int maxEnemyBarrel = Mathf.FloorToInt (TG_StaticVars.instance.totalSpawnEnemyBarrel) + 1;

        int minEnemyBarrel = maxEnemyBarrel - 2;

        if (minEnemyBarrel < 0)
            minEnemyBarrel = 0;

        int rand = Random.Range (minEnemyBarrel, maxEnemyBarrel);
        MeshRenderer roofRender = roof.GetComponent<MeshRenderer>();
        // The left bound is only a quarter width left of the centre while the right bound is the
        // right edge, so pushers stay off the roof's leftmost quarter.
        float roofLeftPosX = roof.transform.position.x - roofRender.bounds.size.x * 0.25f;
        float roofRightPosX = roof.transform.position.x + roofRender.bounds.size.x * 0.5f;
        float posY = roof.transform.position.y + 1;

        float i = 0;
        while (i<rand)
        {
            int randIndex = Random.Range(0, TG_EnemyManager.instance.enemyBarrelPrefabs.Count);

            GameObject enemyPrefab = TG_EnemyManager.instance.enemyBarrelPrefabs[randIndex];
            string enemyName = enemyPrefab.name;

            GameObject enemyObj = TG_ObjectPooler.instance.GetGameObject(enemyName);

            if (enemyObj == null)
                enemyObj = Instantiate(enemyPrefab);

            enemyObj.transform.rotation = Quaternion.identity;

            enemyObj.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

            Vector3 enemyPosition = enemyObj.transform.localPosition;
            enemyPosition.Set(0, 0, 0);
            enemyObj.transform.localPosition = enemyPosition;

            float enemySize = enemyObj.GetComponentInChildren<SpriteRenderer>().bounds.size.x;

            enemyPosition.x = Random.Range(roofLeftPosX + enemySize * 0.5f, roofRightPosX - enemySize * 0.5f);
            enemyPosition.y = posY;

            enemyObj.transform.position = enemyPosition;

            // Reset runs after the pusher is moved so its barrel appears at the placeholder's new
            // position.
            TG_EnemyPushBarrel pushBarrelScript = enemyObj.GetComponent<TG_EnemyPushBarrel>();
            pushBarrelScript.Reset();

            i++;
            tg_building.enemies.Add(enemyObj);
        }

    }
}
