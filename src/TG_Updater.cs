using UnityEngine;
using System.Collections.Generic;

public class TG_Updater : MonoBehaviour {

	public static TG_Updater instance;

	public List<GameObject> grounds;

	// Use this for initialization
	void Awake () {

		if (instance != null) {
			Destroy (instance);
		}

		instance = this;

		grounds = new List<GameObject> ();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

}
