/*
 * On a particle prefab. StartSaving puts it back in the pool after second seconds; a copy that
 * nobody saves (the foes' fxHitPrefab copies) is destroyed after that time instead.
 */
using UnityEngine;

public class TG_DestroyAfterSecond : MonoBehaviour
{
	public float second = 1f;

	float counter = -1f;	//	below 0: not counting
	bool saving;

	void Start ()
	{
		if (counter < 0f)
			counter = 0f;
	}

	public void StartSaving ()
	{
		counter = 0f;
		saving = true;
	}

	void Update ()
	{
		if (counter < 0f)
			return;

		counter += Time.deltaTime;
		if (counter < second)
			return;

		counter = -1f;
		if (saving)
		{
			saving = false;
			TG_ObjectPooler.instance.SaveGameObject (gameObject);
		}
		else
			Destroy (gameObject);
	}
}
