/*
 * Holds the hostage list as a scene singleton. It collects the freed hostages once in Awake and
 * answers lookups by id, the next hostage to free, a random hostage, and the freed ids as a
 * comma-separated string, scanning the list in order each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_HostageManager : MonoBehaviour
{
	public static TG_HostageManager instance;

	public List<TG_Hostage> allHostages;
	[HideInInspector]
	public List<TG_Hostage> unlockedHostages;

	void Awake ()
	{
		// If an earlier instance exists, that component is destroyed and the newest one becomes
		// the singleton.
		if (instance != null)
			Destroy (instance);

		instance = this;

		// Built only here from isLocked. Hostages freed later appear in this list only if a caller
		// also adds them.
		unlockedHostages = new List<TG_Hostage> ();
		int count = allHostages.Count;
		for (int i = 0; i < count; i++)
		{
			if (!allHostages [i].isLocked)
				unlockedHostages.Add (allHostages [i]);
		}
	}

	public TG_Hostage FindHostageWithID (string id)
	{
		int count = allHostages.Count;
		for (int i = 0; i < count; i++)
		{
			// The first match wins, so with duplicate ids the earliest entry is returned.
			if (allHostages [i].id == id)
				return allHostages [i];
		}
		return null;
	}

	//	the captives are freed in the order of the list
	public TG_Hostage FindLockedHostage ()
	{
		int count = allHostages.Count;
		for (int i = 0; i < count; i++)
		{
			if (allHostages [i].isLocked)
				return allHostages [i];
		}
		return null;
	}

	public TG_Hostage GetRandomHostage ()
	{
		// Any hostage can be returned, freed or still locked.
		return allHostages [Random.Range (0, allHostages.Count)];
	}

	/// <summary>
	/// With ids 0 and 2 freed this returns "0,2"; with none freed it returns an empty string.
	/// </summary>
	public string FindUnlockedHostageToString ()
	{
		string ids = "";
		int count = allHostages.Count;
		for (int i = 0; i < count; i++)
		{
			if (!allHostages [i].isLocked)
			{
				if (ids != "")
					ids = ids + ",";
				ids = ids + allHostages [i].id;
			}
		}
		return ids;
	}
}
