/*
 * Marks an object as a waypoint and whether it is the starting one.
 */
using UnityEngine;

public class TG_WayPoint : MonoBehaviour {

	public bool isStartWayPoint;

}
