/*
 * A captive the rescue screen frees, on a hostage prefab listed by TG_HostageManager. Freed the
 * first time, it gives bonusCostume (when it has one) and bonusCoin otherwise.
 */
using UnityEngine;

public class TG_Hostage : MonoBehaviour
{
	public string id;
	public string name;
	public bool isLocked = true;
	public string languageID;	//	I2 term of the hostage's description
	public TG_Costume bonusCostume;
	public int bonusCoin;
	public GameObject hostageSelectionPrefab;	//	preview: RectTransform + TG_HeroSelection
}
