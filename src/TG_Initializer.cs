/*
 * In Awake, initializes the player manager, the shared scene variables and the current statistics
 * in that order, so those singletons must already exist.
 */
using UnityEngine;

public class TG_Initializer : MonoBehaviour 
{
	void Awake ()
	{
		TG_PlayerManager.instance.Init ();
		TG_StaticVars.instance.Init ();
		TG_Statistic.instance.InitCurrent ();
	}
}
