/*
 * A building's root: its roof top's left end, middle and right end, and what was placed on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_Building : MonoBehaviour
{
	public Vector3 posStart;
	public Vector3 posMid;
	public Vector3 posEnd;
	public bool insideBuilding;
	public List<GameObject> enemies = new List<GameObject> ();
	public List<GameObject> obstacles = new List<GameObject> ();
}
