/*
 * On a building's root (at the middle of its roof top). Lays the parts of a part set out as the
 * root's children, as wide as the building: the roof with its top at the root, the body under it
 * and, inside, the ceiling insideHeight above the roof. Fills the root's TG_Building.
 */
using UnityEngine;

public class TG_BuildingOrganizer : MonoBehaviour
{
	public GameObject roof;

	public void Organize (TG_BuildingParts parts, bool inside, float length, float insideHeight)
	{
		Vector3 top = transform.position;
		roof = Part (parts.roof, length, top.y, false);
		Part (parts.body, length, top.y - roof.GetComponent<MeshRenderer> ().bounds.size.y, false);
		if (inside)
			Part (parts.ceiling, length, top.y + insideHeight, true);

		TG_Building building = GetComponent<TG_Building> ();
		building.posStart = new Vector3 (top.x - length * 0.5f, top.y, 0f);
		building.posMid = new Vector3 (top.x, top.y, 0f);
		building.posEnd = new Vector3 (top.x + length * 0.5f, top.y, 0f);
		building.insideBuilding = inside;
		building.enemies.Clear ();
		building.obstacles.Clear ();
	}

	//	a part from the pool or a new copy, length wide, its top (or bottom) edge at edgeY
	GameObject Part (GameObject prefab, float length, float edgeY, bool bottom)
	{
		GameObject part = TG_ObjectPooler.instance.GetGameObject (prefab.name);
		if (part == null)
			part = Instantiate (prefab);
		part.name = prefab.name;
		part.transform.SetParent (transform, false);
		part.transform.localScale = prefab.transform.localScale;

		MeshRenderer mesh = part.GetComponent<MeshRenderer> ();
		Vector3 scale = part.transform.localScale;
		scale.x *= length / mesh.bounds.size.x;
		part.transform.localScale = scale;
		float height = mesh.bounds.size.y;
		part.transform.position = new Vector3 (transform.position.x, bottom ? edgeY + height * 0.5f : edgeY - height * 0.5f, transform.position.z);
		return part;
	}
}
