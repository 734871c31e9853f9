/*
 * Keeps inactive GameObjects in lists keyed by their name, with at most maxSize per name.
 * SaveGameObject hides an object, moves it under poolerParent and stores it, or destroys it when
 * that name's list is full. GetGameObject hands back the oldest stored object, active and moved to
 * the scene root, or null when there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_ObjectPooler : MonoBehaviour
{
	public static TG_ObjectPooler instance;

	public GameObject poolerParent;

	public Dictionary<string, List<GameObject>> pooler;
	public int maxSize = 500;

	void Awake ()
	{
		if (instance != null)
		{
			Destroy (instance);
		}

		instance = this;

		this.pooler = new Dictionary<string, List<GameObject>> ();
	}

	public void Reset ()
	{
		// Drops the lists only. Objects already pooled stay under poolerParent and are not
		// destroyed.
		this.pooler = new Dictionary<string, List<GameObject>> ();
	}

	public bool SaveGameObject (GameObject go)
	{
		go.SetActive (false);
		go.transform.SetParent (this.poolerParent.transform, false);
		
		List<GameObject> goList;

		// The key is go.name, so GetGameObject must be called with exactly the same name. Unity's
		// "(Clone)" suffix on instantiated objects is part of that name.
		if (pooler.TryGetValue (go.name, out goList))
		{
			if (goList.Count < maxSize)
			{
				goList.Add (go);
			} else
			{
				GameObject.Destroy (go);
				// false tells the caller the object was destroyed and not pooled.
				return false;
			}
		} else
		{
			goList = new List<GameObject> ();
			goList.Add (go);
			pooler.Add (go.name, goList);
		}

		return true;
	}

	public GameObject GetGameObject (string name)
	{
		List<GameObject> goList;

		if (pooler.TryGetValue (name, out goList))
		{
			if (goList.Count > 0)
			{
				GameObject go = goList [0];
				goList.RemoveAt (0);
				go.SetActive (true);
				// Moves the object to the scene root. With worldPositionStays set to false, its
				// local transform values become its world values.
				go.transform.SetParent (null, false);
				return go;
			} else
			{
				return null;
			}
		} else
		{
			return null;
		}
	}
}
