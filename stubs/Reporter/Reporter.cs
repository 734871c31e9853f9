// Stand-in for the in-game log viewer (Reporter): ReporterGUI forwards OnGUI to OnGUIDraw; it draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw() { }
}
