/*
 * Singleton wrapper for GoogleAnalytics. It starts tracking in Start and passes event, transaction
 * and screen hits on to GoogleAnalytics.Client. Each method quietly returns while the client is
 * null, so calls made before tracking is ready are dropped.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TG_GoogleAnalyticManager : MonoBehaviour
{
	public static TG_GoogleAnalyticManager instance;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		GoogleAnalytics.StartTracking ();
	}

	public void TrackEvent (string category, string action, string label = "", int value = 0)
	{
		if (GoogleAnalytics.Client == null)
			return;
		
		GoogleAnalytics.Client.SendEventHit (category, action, label, value, false);
	}

	public void TrackTransaction (string id, string affiliation, string currencyCode, float revenue)
	{
		if (GoogleAnalytics.Client == null)
			return;
		
		GoogleAnalytics.Client.SendTransactionHit (id, affiliation, currencyCode, revenue, 0f, 0f);
	}

	public void TrackScreen (string screenName)
	{
		if (GoogleAnalytics.Client == null)
			return;
		
		GoogleAnalytics.Client.SendScreenHit (screenName);
	}
}
