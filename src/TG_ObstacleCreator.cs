/*
 * Places obstacles from the current theme on a building roof. InitPooler fills the pool ahead of
 * time with four copies of each prefab. CreateObstacles picks a random count between the manager's
 * limits and takes each obstacle from the pool or creates it. It places each one at a random x
 * within the roof's trimmed bounds, one unit above the roof, and adds it to the building's
 * obstacle list. In tutorial mode only the first prefab is used, and step 2 places a single
 * obstacle that is stored as the tutorial target.
 */
using UnityEngine;

public class TG_ObstacleCreator : MonoBehaviour {
	TG_Theme theme;

	void Start () {
		theme = TG_ThemeManager.instance.currentTheme;
	}

	public void InitPooler() {
		for (int i = 0; i < 4; i++) {
			theme = TG_ThemeManager.instance.currentTheme;
			int j = 0;
			int c = theme.obstaclePrefabs.Count;
			for (j = 0; j < c; j++) {
				GameObject o = theme.obstaclePrefabs [j];
				GameObject t = Instantiate(o);
				t.GetComponent<TG_ObstacleController>().Reset();
				TG_ObjectPooler.instance.SaveGameObject(t);
			}
		}
	}

	public void CreateObstacles(GameObject roof, GameObject building) {
		theme = TG_ThemeManager.instance.currentTheme;

		if (TG_StaticVars.instance.tutorialOn) {
			if (TG_StaticVars.instance.obsTutorial != null) {
				// Once the tutorial obstacle exists, no more are created while the tutorial runs.
				return;
			}
		}

		TG_Building b = building.GetComponent<TG_Building>();
		// The int overload excludes maxTotal, so with limits 1 and 4 a roof gets one to three
		// obstacles.
		int totalObstaclePerBuildingRoof = Random.Range(TG_ObstacleManager.instance.minTotal, TG_ObstacleManager.instance.maxTotal);
		
		MeshRenderer mr = roof.GetComponent<MeshRenderer>();
		
		float leftRoofX = roof.transform.position.x - (mr.bounds.size.x * 0.5f);
		float rightRoofX = roof.transform.position.x + (mr.bounds.size.x * 0.5f);
		float obstacleY = roof.transform.position.y + 1;

		
		// Keeps obstacles 10 units in from the roof's left edge and 5 from the right; a roof 40
		// wide centred at 0 gives a range of -10 to 15.
		leftRoofX += 10;
		rightRoofX -= 5;

		float tot = 0;

		if (TG_StaticVars.instance.tutorialOn) {
			if (TG_StaticVars.instance.tutorialStep == 2) {
				totalObstaclePerBuildingRoof = 1;
			}
		}

		while (tot < totalObstaclePerBuildingRoof) {

			int r = Random.Range(0, theme.obstaclePrefabs.Count);
			if (TG_StaticVars.instance.tutorialOn) {
				r = 0;
			}

			GameObject o = theme.obstaclePrefabs[r];
			string identity = o.name;



			GameObject g = TG_ObjectPooler.instance.GetGameObject(identity);
			if (g == null) {
				g = Instantiate(o);
			}

			g.GetComponent<TG_ObstacleController>().Reset();

			g.transform.rotation = Quaternion.identity;

			// worldPositionStays false keeps the local values rather than the old world position;
			// the local reset below and the world position set later decide the final place.
			g.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

			Vector3 localObjPos = g.transform.localPosition;
			
			localObjPos.Set(0, 0, 0);
			
			g.transform.localPosition = localObjPos;
			
			float obstacleLength = g.GetComponentInChildren<SpriteRenderer> ().bounds.size.x;
			
			// The range is inset by half the obstacle's sprite width so the whole sprite stays
			// inside the trimmed roof range.
			localObjPos.x = Random.Range(leftRoofX + obstacleLength * 0.5f, rightRoofX - obstacleLength * 0.5f);
			localObjPos.y = obstacleY;
			
			g.transform.position = localObjPos;
			tot += 1;

			b.obstacles.Add(g);

			if (TG_StaticVars.instance.tutorialOn) {
				if (TG_StaticVars.instance.tutorialStep == 2) {
					if (TG_StaticVars.instance.obsTutorial == null) {
						TG_StaticVars.instance.obsTutorial = g.transform;
					}
				}
			}
		}
	}
}
