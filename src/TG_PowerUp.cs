/*
 * A power-up box. A hero's touch picks one of the six power-ups, nearly stops the time and shows
 * that power-up's panel; the panel's button calls TG_StaticVars.GivePlayerPowerUp. Pooled when
 * taken or left behind.
 */
using UnityEngine;

public class TG_PowerUp : MonoBehaviour
{
	bool taken;

	public void Reset ()
	{
		taken = false;
	}

	void Update ()
	{
		if (Camera.main.WorldToViewportPoint (transform.position).x < -0.2f)
			TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}

	void OnTriggerEnter (Collider other)
	{
		TG_PlayerManager pm = TG_PlayerManager.instance;
		if (taken || !other.CompareTag ("Player") || pm.mainCharControl.dead)
			return;

		taken = true;
		pm.powerUpPicked = Random.Range (0, 6);
		TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
		Time.timeScale = 0.000001f;
		pm.PowerUpPanel (pm.powerUpPicked).uiAnimation.FadeIn ();
		TG_SoundManager.instance.playPowerUpSound ();
		TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}
}
