using UnityEngine;
using System.Collections.Generic;

public class TG_CostumeManager : MonoBehaviour
{
	public static TG_CostumeManager instance;

	public List<TG_Costume> allCostumes;
	[HideInInspector]
	public List<TG_Costume> unlockedCostumes;
	public TG_Costume selectedCostume;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;

		unlockedCostumes = new List<TG_Costume> ();
		FindTotalUnlockedCostume ();

		if (selectedCostume == null)
			selectedCostume = allCostumes [0];
	}

	public TG_Costume FindCostumeWithID (string id)
	{
		int count = allCostumes.Count;
		for (int i = 0; i < count; i++)
		{
			if (allCostumes [i].id == id)
				return allCostumes [i];
		}
		return null;
	}

	/// <summary>
	/// The rescue screen and the online merge only clear isLocked, so the unlocked list is brought
	/// up to date here before it is counted.
	/// </summary>
	public int FindTotalUnlockedCostume ()
	{
		int count = allCostumes.Count;
		for (int i = 0; i < count; i++)
		{
			TG_Costume costume = allCostumes [i];
			if (!costume.isLocked && !unlockedCostumes.Contains (costume))
				unlockedCostumes.Add (costume);
		}
		return unlockedCostumes.Count;
	}

	//	"0,1,4": the unlocked ids as the game server keeps them
	public string FindUnlockedCustomeToString ()
	{
		string ids = "";
		int count = allCostumes.Count;
		for (int i = 0; i < count; i++)
		{
			if (!allCostumes [i].isLocked)
			{
				if (ids != "")
					ids = ids + ",";
				ids = ids + allCostumes [i].id;
			}
		}
		return ids;
	}
}
