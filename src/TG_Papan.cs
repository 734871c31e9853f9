/*
 * A sign (prefabPapanFoto) with a Facebook friend's name, photo and best distance; TG_StaticVars
 * stands it on the roofs at that distance and shows the passed text once the run goes by it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_Papan : MonoBehaviour
{
	public Text playerName;
	public Text distance;
	public Image image;
	public float realDistance;
	public bool placedPos;
	public bool passed;
}
