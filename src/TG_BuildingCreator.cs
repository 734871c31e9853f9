/*
 * On the TG_CreateGrounds object. Makes each roof from a part set of the current theme: a root
 * named "Building" with TG_Building and TG_BuildingOrganizer and its parts as direct children,
 * parented last under this transform, so TG_CreateGrounds sees the newest one last and pools parts
 * and root by name. The next roof follows the last one after a gap, a height step up or down and a
 * length drawn from TG_StaticVars' ranges; the tutorial's first three steps get flat roofs without
 * gaps. An inside building goes on from the last roof without gap or step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_BuildingCreator : MonoBehaviour
{
	public float insideHeight = 7f;	//	from an inside building's floor to its ceiling

	[HideInInspector]
	public GameObject prevBuilding;	//	the one before the building just made
	GameObject lastBuilding;
	const string rootName = "Building";

	//	one of each part, for the pool
	public void CreateAll ()
	{
		CreateParts (false);
	}

	public void CreateAllInside ()
	{
		CreateParts (true);
	}

	void CreateParts (bool inside)
	{
		GameObject root = NewRoot ();
		foreach (TG_BuildingParts parts in TG_ThemeManager.instance.currentTheme.groundPrefabs)
		{
			foreach (GameObject prefab in parts.Prefabs (inside))
			{
				GameObject part = Instantiate (prefab);
				part.name = prefab.name;
				part.transform.SetParent (root.transform, false);
			}
		}
	}

	GameObject NewRoot ()
	{
		GameObject root = new GameObject (rootName);
		root.AddComponent<TG_Building> ();
		root.AddComponent<TG_BuildingOrganizer> ();
		root.transform.SetParent (transform, false);
		return root;
	}

	/// <summary>
	/// partsIndex: the theme's part set, -1 for a random one; the flags allow the gap, the height
	/// step and a random length (else groundDistanceMin).
	/// </summary>
	public GameObject CreateBuilding (int partsIndex, bool withGap, bool withHeightStep, bool randomLength)
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		bool flat = sv.tutorialOn && sv.tutorialStep < 3;
		float length = randomLength ? Random.Range (sv.groundDistanceMin, sv.groundDistanceMax) : sv.groundDistanceMin;
		float left, y;
		if (lastBuilding == null)
		{
			//	the first roof reaches from left of the screen to past its right edge
			left = sv.worldMinXAccordingToPlayer - 5f;
			y = sv.groundInitY;
			length = Mathf.Max (length, sv.worldWidthAccordingToPlayer - left + 5f);
		}
		else
		{
			TG_Building last = lastBuilding.GetComponent<TG_Building> ();
			left = last.posEnd.x;
			y = last.posEnd.y;
			if (withGap && !flat)
				left += Random.Range (sv.groundGapRangeMin, sv.groundGapRangeMax);
			if (withHeightStep && !flat)
			{
				y += Random.Range (sv.groundHeightDiffMin, sv.groundHeightDiffMax) * (Random.Range (0, 2) == 0 ? 1f : -1f);
				//	between a tenth and a half of the screen's height
				float h = sv.worldHeightAccordingToPlayer - sv.worldMinYAccordingToPlayer;
				y = Mathf.Clamp (y, sv.worldMinYAccordingToPlayer + h * 0.1f, sv.worldMinYAccordingToPlayer + h * 0.5f);
			}
		}
		return Build (partsIndex, false, left, y, length);
	}

	public GameObject CreateInsideBuilding (int partsIndex)
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		TG_Building last = lastBuilding.GetComponent<TG_Building> ();
		return Build (partsIndex, true, last.posEnd.x, last.posEnd.y, Random.Range (sv.groundDistanceMin, sv.groundDistanceMax));
	}

	GameObject Build (int partsIndex, bool inside, float left, float y, float length)
	{
		List<TG_BuildingParts> sets = TG_ThemeManager.instance.currentTheme.groundPrefabs;
		TG_BuildingParts parts = sets [partsIndex >= 0 && partsIndex < sets.Count ? partsIndex : Random.Range (0, sets.Count)];

		GameObject root = TG_ObjectPooler.instance.GetGameObject (rootName);
		if (root == null)
			root = NewRoot ();
		else
			root.transform.SetParent (transform, false);
		root.name = rootName;
		root.transform.position = new Vector3 (left + length * 0.5f, y, 0f);
		root.GetComponent<TG_BuildingOrganizer> ().Organize (parts, inside, length, insideHeight);

		prevBuilding = lastBuilding;
		lastBuilding = root;
		return root;
	}
}
