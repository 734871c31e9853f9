/*
 * When adjustResolution is on, halves the native screen resolution repeatedly while both halved
 * sides stay at or above the set minimums, then applies the result in fullscreen. Start launches
 * this coroutine once.
 */
using UnityEngine;
using System.Collections;

public class TG_MobileResolution : MonoBehaviour 
{
	[SerializeField]
	private bool adjustResolution = false;
	[SerializeField]
	private float minimumWidth;
	[SerializeField]
	private float minimumHeight;
	[SerializeField]
	private float currentWidth;
	[SerializeField]
	private float currentHeight;
	private float defWidth;
	private float defHeight;

	void Awake ()
	{
		currentWidth = Screen.currentResolution.width;
		currentHeight = Screen.currentResolution.height;
	}

	// Use this for initialization
	void Start ()
	{
		if (this.adjustResolution)
			StartCoroutine (AdjustResolution ());
	}

	private IEnumerator AdjustResolution ()
	{
		int finalWidth = 0;
		int finalHeight = 0;

		// When either side is already at or below its minimum, the native resolution is applied
		// unchanged.
		if (currentWidth > minimumWidth && currentHeight > minimumHeight)
		{
			// For example, 2560x1440 with minimums 640x360 becomes 1280x720 and then 640x360. It
			// stops there because 320 is below 640.
			while (currentWidth * 0.5f >= minimumWidth && currentHeight * 0.5f >= minimumHeight)
			{
				Debug.Log ("Reducing Resolution");
				currentWidth *= 0.5f;
				currentHeight *= 0.5f;
			}

			yield return null;

			// If a halving left a fraction, such as 1125 to 562.5, the last halving is undone
			// (562.5 back to 1125) so whole numbers are applied.
			if (currentHeight % 1 != 0 || currentWidth % 1 != 0)
			{
				Debug.Log ("is Decimal");
				currentWidth *= 2;
				currentHeight *= 2;

				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution (finalWidth, finalHeight, true);
			} else
			{
				Debug.Log ("Not Decimal");
				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution (finalWidth, finalHeight, true);
			}
		} else
		{
			Debug.Log ("Use Default Resolution");
			finalWidth = (int)currentWidth;
			finalHeight = (int)currentHeight;

			Screen.SetResolution (finalWidth, finalHeight, true);
		}

		Debug.Log ("final res : " + Screen.currentResolution.width + " x " + Screen.currentResolution.height);
	}
}
