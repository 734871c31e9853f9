/*
 * One hero look, on a costume prefab listed by TG_CostumeManager. isLocked is the truth the save,
 * the rescue screen, the gatcha and the online merge read and clear.
 */
using UnityEngine;

public class TG_Costume : MonoBehaviour
{
	public string id;
	public string name;
	public bool isLocked;
	public string languageID;	//	I2 term of the costume's description
	public GameObject costumeSelectionPrefab;	//	preview: RectTransform + TG_HeroSelection
}
