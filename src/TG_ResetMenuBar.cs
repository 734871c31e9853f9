/*
 * A restart overlay kept as a static instance and hidden on Awake. FadeIn shows it and fades the
 * first Image found on it to full alpha in 0.5 s, ignoring time scale; RestartGame reloads InGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ResetMenuBar : MonoBehaviour {
	public static TG_ResetMenuBar instance;

	// Use this for initialization
	void Awake () {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;
		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void RestartGame(){
		Application.LoadLevel ("InGame");
	}

	public void FadeIn(){
		gameObject.SetActive (true);
		Image image = GetComponentInChildren<Image> ();
		image.CrossFadeAlpha (1f, 0.5f, true);
	}
}
