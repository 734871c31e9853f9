/*
 * Singleton holding obstacle settings, chiefly the minimum and maximum obstacle count per roof
 * that TG_ObstacleCreator reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObstacleManager : MonoBehaviour {
	public static TG_ObstacleManager instance;

	public int minTotal;
	public int maxTotal;
	
	public List<GameObject> prefabs;
	public List<GameObject> prefabsAir;

	void Awake ()
	{
		//make sure only one exist
		if (instance != null)
		{
			// Destroys only the previous component and leaves its GameObject.
			Destroy(instance); 
		} 
		instance = this;
		
	}
}
