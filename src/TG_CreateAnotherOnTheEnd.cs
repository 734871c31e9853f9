/*
 * Keeps a row of sprite pieces under this object, laid end to end. Init fills the row with
 * minCount pieces through CreateNext. Every LateUpdate, UpdateBackground checks the first child;
 * once that piece is past the left screen edge, it goes to the pool and CreateNext appends a
 * replacement after the last child. The whole layer is then shifted against the player's x
 * velocity and rebased. Children run left to right because each new piece is parented last, and
 * subclasses must fill prefabs before calling Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_CreateAnotherOnTheEnd : MonoBehaviour {
    /// <summary>
    /// Number of pieces Init creates when the layer starts.
    /// </summary>
    public int minCount;
    protected List<GameObject> prefabs;
    /// <summary>
    /// Multiplier on the player's x velocity for this layer's drift; lower values make the layer
    /// drift more slowly.
    /// </summary>
    public float speed;

    protected GameObject player;
    protected Rigidbody playerRigidBody;
    protected Vector3 prevPlayerPos;
    protected virtual void Init() {
        player = TG_StaticVars.instance.player;
        playerRigidBody = player.GetComponent<Rigidbody>();
        for (int i = 0; i < minCount; i++) {
            CreateNext();
        }
    }
    protected virtual void CreateNext() {
        if (transform.childCount > 0) {
            GameObject lastChild = transform.GetChild(transform.childCount - 1).gameObject;
            float width = lastChild.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 currentPos = lastChild.transform.position;

            // Places the new piece one width to the right of the previous one: a last piece at x
            // 10 with width 4 puts the new one at x 14.
            currentPos.x += width;
            GameObject building = GetRandomPrefab();
            string pooledName = building.name;
            lastChild = TG_ObjectPooler.instance.GetGameObject(pooledName);
            if (lastChild == null) {
                lastChild = Instantiate(building);
            }
            lastChild.name = pooledName;

            // Parenting with false keeps the piece's local transform, so the y read back on the
            // next line comes from the prefab or pooled copy.
            lastChild.transform.SetParent(transform, false);
            currentPos.y = lastChild.transform.position.y;
            lastChild.transform.position = currentPos;
        }
        else {
            GameObject building = GetRandomPrefab();
            string pooledName = building.name;
            GameObject newBuilding = TG_ObjectPooler.instance.GetGameObject(pooledName);
            if (newBuilding == null) {
                newBuilding = Instantiate(building);
            }
            newBuilding.name = pooledName;
            newBuilding.transform.SetParent(transform, false);
        }
    }
    protected GameObject GetRandomPrefab() {
        // Integer Random.Range excludes its upper bound, so the index is always 0 to Count-1;
        // prefabs must not be empty.
        int rand = Random.Range(0, prefabs.Count);
        return prefabs[rand];
    }
    // Use this for initialization
    void Start() {
    }
    protected void LateUpdate() {
        UpdateBackground();
    }
    protected virtual void UpdateBackground() {
        if (transform.childCount > 0) {
            Transform tf = transform.GetChild(0);
            GameObject building = tf.gameObject;
            float width = building.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 currentPos = tf.position;
            // Adding half the width tests the piece's right side, so with a centered pivot it is
            // recycled only once it is fully past the left edge.
            currentPos.x += (width * 0.5f);
            Vector3 viewPos = Camera.main.WorldToViewportPoint(currentPos);
            if (viewPos.x < 0) {
                TG_ObjectPooler.instance.SaveGameObject(tf.gameObject);
                CreateNext();
            }
        }
        MoveBackground();
        ResetPosition();
    }
    protected virtual void MoveBackground() {
        if (player != null) {
            Vector3 currentPos = transform.position;
            // The layer moves opposite to the player: velocity 10, speed 0.5 and deltaTime 0.02
            // move it 0.1 units left.
            currentPos.x -= (playerRigidBody.velocity.x * speed * Time.deltaTime);
            transform.position = currentPos;
        }
    }
    protected void ResetPosition() {
        if (Mathf.Abs(transform.position.x) > 1000) {
            Vector3 currentPos = transform.position;
            float diff = currentPos.x;
            // The parent returns to 0 and each child's world x is shifted by the old offset, so
            // nothing moves on screen: with the parent at -1200, a child at local 5 stays at world
            // -1195.
            currentPos.x = 0;
            transform.position = currentPos;
            int count = transform.childCount;
            for (int i = 0; i < count; i++) {
                Transform child = transform.GetChild(i);
                currentPos = child.position;
                currentPos.x += diff;
                child.position = currentPos;
            }
        }
    }
}
