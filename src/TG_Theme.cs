/*
 * Holds one visual theme's settings and prefab lists: ground parts, parallax layers, clouds,
 * birds, fences and obstacles. It also holds shop fields such as lock state, prices and rarity. It
 * can instantiate its background under the shared canvas background parent, and other code reads
 * the lists, such as the bird prefabs used by the ground generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_Theme : MonoBehaviour
{
    public bool isLocked;
    public string id;
    public string name;
    public int priceInGame;
    public string priceReal;
    public float rarity;

    public bool isActive = true;
    
    [HideInInspector]
    public GameObject background;
    public GameObject backgroundPrefab;

    public List<TG_BuildingParts> groundPrefabs;
    public List<GameObject> building0ParallaxPrefab;
    public List<GameObject> building1ParallaxPrefab;
    public List<GameObject> building2ParallaxPrefab;
    public List<GameObject> cloudPrefabs;
    public List<GameObject> birdPrefabs;
    public List<GameObject> fencePrefabs;
    public List<GameObject> bgObjectPrefabs;
    public List<GameObject> foregroundPrefabs;
    public List<GameObject> obstaclePrefabs;

    void Awake()
    {

    }

    public void CreateBackground()
    {
        // Parenting with worldPositionStays false keeps the prefab's local layout under the canvas
        // parent.
        background = Instantiate(backgroundPrefab);
        background.transform.SetParent(TG_StaticVars.instance.CanvasBackgroundParent.transform, false);
    }

    public void CreateGrounds()
    {

    }

    private GameObject GetRandomGround()
    {
        // Returns the roof of a randomly chosen ground part; with an empty list, index 0 is out of
        // range and the list indexer throws.
        int l = groundPrefabs.Count;
        int rnd = UnityEngine.Random.Range(0, l);
        return groundPrefabs[rnd].roof;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
