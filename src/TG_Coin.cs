/*
 * A coin (the coin prefab, also the coins inside a coin layout). A hero's touch adds it to the
 * run's coins, times the coin reward of TG_PlayerManager, and puts it back in the pool.
 */
using UnityEngine;

public class TG_Coin : MonoBehaviour
{
	bool taken;

	public void Reset ()
	{
		taken = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if (taken || !other.CompareTag ("Player"))
			return;

		taken = true;
		TG_Statistic.instance.coinCurrent += TG_PlayerManager.instance.coinMultiplier;
		TG_SoundManager.instance.playCoinSound ();
		TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}
}
