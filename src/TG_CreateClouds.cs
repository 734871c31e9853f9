/*
 * Drives a cloud layer from the current theme's cloud prefabs. Unlike the building rows, clouds
 * are not chained end to end. Init scatters minCount clouds at random x across the screen and
 * beyond, and every later cloud spawns just past the right edge. Each cloud gets a random scale, a
 * random height and its own TG_Cloud speed, so UpdateBackground checks every child rather than
 * only the first, since any cloud can leave first. The layer drift and rebasing from the base
 * class still apply.
 */
using UnityEngine;

public class TG_CreateClouds : TG_CreateAnotherOnTheEnd {
    // Use this for initialization
    void Start() {
        prefabs = TG_ThemeManager.instance.currentTheme.cloudPrefabs;
        Init();
    }
    void LateUpdate() {
        base.LateUpdate();
    }

    protected override void Init() {
        player = TG_StaticVars.instance.player;
        playerRigidBody = player.GetComponent<Rigidbody>();
        for (int i = 0; i < minCount; i++) {
            GameObject cloud;
            GameObject prefab = GetRandomPrefab();
            string pooledName = prefab.name;
            cloud = TG_ObjectPooler.instance.GetGameObject(pooledName);
            if (cloud == null) {
                cloud = Instantiate(prefab);
            }
            cloud.name = pooledName;
            Vector3 size = cloud.transform.localScale;
            // A uniform random scale between 0.5 and 1.1 is used for x and y, with z kept at 1.
            float randomSize = (Random.Range(0.5f, 1.1f));
            size.Set(randomSize, randomSize, 1f);
            cloud.transform.localScale = size;

            cloud.transform.SetParent(transform, false);
            Vector3 cloudPos = cloud.transform.position;
            //Calculate X;
            float rand = Random.Range(0f, 1.5f);
            // Viewport x from 0 to 1.5 spreads clouds over the visible width and up to half a
            // screen past the right edge, so some drift into view later.
            Vector3 viewPos = new Vector3(rand, 0f, cloud.transform.position.z);
            Vector3 worldPos = Camera.main.ViewportToWorldPoint(viewPos);
            float xPos = worldPos.x;
            
            //Set the Y
            float yPos = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);

            cloudPos.x = xPos;
            cloudPos.y = yPos;
            cloud.transform.position = cloudPos;
            // Each cloud gets its own speed from the configured range.
            cloud.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
        }
    }
    protected override void CreateNext() {
        GameObject prefab = GetRandomPrefab();
        string pooledName = prefab.name;
        GameObject cloud = TG_ObjectPooler.instance.GetGameObject(pooledName);
        if (cloud == null) {
            cloud = Instantiate(prefab);
        }
        cloud.name = pooledName;
        cloud.transform.SetParent(transform, false);
        // The scale is set before the sprite bounds are read, so the width used for placement
        // includes it.
        Vector3 size = cloud.transform.localScale;
        float randomSize = (Random.Range(0.5f, 1.1f));
        size.Set(randomSize, randomSize, 1f);
        cloud.transform.localScale = size;

        float width = cloud.GetComponent<SpriteRenderer>().bounds.size.x;

        float limitXPos = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, cloud.transform.position.z)).x;
        float yPos = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);

        Vector3 newPos = cloud.transform.position;
        // Puts the cloud's centre half a width past the right viewport edge, so it starts just off
        // screen.
        newPos.x = limitXPos + (width * 0.5f);
        newPos.y = yPos;
        cloud.transform.position = newPos;
        cloud.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
    }
    protected override void UpdateBackground() {
        int len = transform.childCount;
        // Walking from the last child down means a cloud appended by CreateNext lands at an index
        // already passed, so it is not checked again in the same frame.
        for (int i = len - 1; i >= 0; i--) {
            Transform tf = transform.GetChild(i);
            GameObject cloud = tf.gameObject;
            float width = cloud.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 currentPos = tf.position;
            currentPos.x += (width * 0.5f);
            Vector3 viewPos = Camera.main.WorldToViewportPoint(currentPos);
            if (viewPos.x < 0) {
                if(TG_ObjectPooler.instance != null) {
                    TG_ObjectPooler.instance.SaveGameObject(tf.gameObject);
                }
                CreateNext();
            }
        }
        MoveBackground();
        ResetPosition();
    }
}
