// Stand-in for the Ultimate Mobile push notification service (UM_NotificationController,
// GoogleCloudMessageService): the device's push id is the one the host configures.
using System;
using DG.Tweening;
using UnityEngine;

public class UM_PushRegistrationResult
{
	public bool IsSucceeded { get; }
	public string deviceId;
	internal UM_PushRegistrationResult(string deviceId) { this.deviceId = deviceId; IsSucceeded = deviceId != null; }
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	public static string DeviceId; // host-only: the device's push id (null: retrieving it fails)
	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;
	static UM_NotificationController() => Engine.ResetHook += () => { DeviceId = null; OnPushIdLoadResult = null; };

	public void RetrieveDevicePushId()
	{
		var r = new UM_PushRegistrationResult(DeviceId);
		DOVirtual.DelayedCall(0f, () => OnPushIdLoadResult?.Invoke(r));
	}
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public void Init() => Debug.Log("Google Cloud Messaging: initialized");
}
