/*
 * A part set of a theme (TG_Theme.groundPrefabs): the prefabs a building is made of. Each has a
 * MeshRenderer and a BoxCollider on the Ground layer and is stretched to the building's length.
 */
using UnityEngine;

public class TG_BuildingParts : MonoBehaviour
{
	public GameObject roof;	//	the slab the heroes run on
	public GameObject body;	//	the wall under the roof, down past the screen's bottom
	public GameObject ceiling;	//	an inside building's top

	public GameObject[] Prefabs (bool inside)
	{
		return inside ? new GameObject[] { roof, body, ceiling } : new GameObject[] { roof, body };
	}
}
