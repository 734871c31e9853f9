/*
 * Starts AppsFlyer tracking in Start by setting the key and app ID, hooking the callbacks for
 * purchase validation and conversion data, and then recording an app launch and a "Game Launched"
 * rich event. Other scripts send their own events through the static instance's TrackRichEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_Appflyer : MonoBehaviour
{
	public static TG_Appflyer instance;
	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}
	public void TrackRichEvent(string title, Dictionary<string, string> dict){
		AppsFlyer.trackRichEvent(title, dict);
	}
	void Start(){
		// These are the ways to call Starting this SDK Code
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
		
		// Thsese are the optional ones you can include to view debugs
		AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		// The string arguments name the GameObject and the methods on it that receive these
		// callbacks.
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
		
		//This will send the launch call to AppsFlyer like typical Analytics setups
		AppsFlyer.trackAppLaunch ();

		var map = new Dictionary<string, string>();
		map.Add("Game Launched", "Launched");
		AppsFlyer.trackRichEvent("Game Launched", map);
	}
	// Update is called once per frame
	void Update()
    {
	    
    }
}
