/*
 * Builds the foreground row the same way as the base class, with two changes. Each piece's local z
 * is forced to 0 so all pieces share the layer's depth. Only about three in ten appended pieces
 * are left visible.
 */
using UnityEngine;

public class TG_CreateForeground : TG_CreateAnotherOnTheEnd {
    private void Start() {
        prefabs = TG_ThemeManager.instance.currentTheme.foregroundPrefabs;
        Init();
    }
    protected override void CreateNext() {
        if (transform.childCount > 0) {
            GameObject lastChild = transform.GetChild(transform.childCount - 1).gameObject;
            // Read from the sprite, not the renderer: a hidden piece's renderer has empty bounds.
            float width = lastChild.GetComponent<SpriteRenderer>().sprite.bounds.size.x * lastChild.transform.lossyScale.x;
            Vector3 currentPos = lastChild.transform.position;
            
            currentPos.x += width;
            GameObject building = GetRandomPrefab();
            string pooledName = building.name;
            lastChild = TG_ObjectPooler.instance.GetGameObject(pooledName);
            if (lastChild == null) {
                lastChild = Instantiate(building);
            }
            lastChild.name = pooledName;
            lastChild.transform.SetParent(transform, false);
            currentPos.y = lastChild.transform.position.y;
            lastChild.transform.position = currentPos;
            currentPos = lastChild.transform.localPosition;
            // Local z is zeroed after the world placement, so the x and y just set are kept.
            currentPos.z = 0f;
            lastChild.transform.localPosition = currentPos;

            // Random.Range(0, 10) yields 0 to 9, so only 0, 1 and 2 activate the piece, a 30%
            // chance. The piece is parented and positioned either way, and deactivating it only
            // hides it.
            int rand = Random.Range(0, 10);
            if (rand < 3) {
                lastChild.SetActive(true);
            }
            else {
                lastChild.SetActive(false);
            }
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
            Vector3 currentPos = newBuilding.transform.localPosition;
            currentPos.z = 0f;
            newBuilding.transform.localPosition = currentPos;
        }
    }
    void LateUpdate() {
        base.LateUpdate();
    }
}
