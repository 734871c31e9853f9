/*
 * Shows the version string from TG_MobileManager in a UI text at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_VersionNumber : MonoBehaviour {

	[SerializeField]
	private Text versionText;

	// Use this for initialization
	void Start () {
		versionText.text = TG_MobileManager.instance.version;
	}

}
