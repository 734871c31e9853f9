using UnityEngine;
using System.Collections.Generic;

public class TG_ChallengeManager : MonoBehaviour
{
	public static TG_ChallengeManager instance;

	public List<TG_Challenge> allChallenges;

	//	references into allChallenges, so never serialized as copies
	[System.NonSerialized]
	public TG_Challenge[] currentChallenges = new TG_Challenge[3];

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;

		//	a saved game overwrites these in TG_DataFunction.LoadChallenges
		for (int i = 0; i < currentChallenges.Length; i++)
			GetChallenge (i);
	}

	public TG_Challenge FindChallengeByID (string id)
	{
		int count = allChallenges.Count;
		for (int i = 0; i < count; i++)
		{
			if (allChallenges [i].id == id)
				return allChallenges [i];
		}
		return null;
	}

	//	a loaded counter that reaches the goal completes the challenge
	public void ReassignCounter (TG_Challenge challenge)
	{
		if (challenge.currentCounter >= challenge.goal)
		{
			challenge.currentCounter = challenge.goal;
			challenge.completed = true;
		}
	}

	/// <summary>
	/// Puts a random challenge that is neither completed nor current into slot index. When every
	/// one is done, the completed ones that are not current start over.
	/// </summary>
	public void GetChallenge (int index)
	{
		List<TG_Challenge> free = FindFreeChallenges ();
		if (free.Count == 0)
		{
			int count = allChallenges.Count;
			for (int i = 0; i < count; i++)
			{
				TG_Challenge challenge = allChallenges [i];
				if (challenge.completed && System.Array.IndexOf (currentChallenges, challenge) < 0)
				{
					challenge.completed = false;
					challenge.currentCounter = 0;
				}
			}
			free = FindFreeChallenges ();
		}

		if (free.Count > 0)
			currentChallenges [index] = free [Random.Range (0, free.Count)];
	}

	List<TG_Challenge> FindFreeChallenges ()
	{
		List<TG_Challenge> free = new List<TG_Challenge> ();
		int count = allChallenges.Count;
		for (int i = 0; i < count; i++)
		{
			TG_Challenge challenge = allChallenges [i];
			if (!challenge.completed && System.Array.IndexOf (currentChallenges, challenge) < 0)
				free.Add (challenge);
		}
		return free;
	}

	//	the skipped challenge loses its progress; the caller then gets a new one for the slot
	public void ChallengeSkip (int index)
	{
		TG_Challenge challenge = currentChallenges [index];
		challenge.currentCounter = 0;

		TG_GoogleAnalyticManager.instance.TrackEvent ("Challenge Skipped", challenge.id, challenge.description, 1);
	}

	/// <summary>
	/// Called by the run's end once the statistics are final: each current challenge counts the
	/// run's value of its kind and is completed at its goal. The challenges screen pays them.
	/// </summary>
	public void UpdateChallenges ()
	{
		TG_Statistic statistic = TG_Statistic.instance;
		for (int i = 0; i < currentChallenges.Length; i++)
		{
			TG_Challenge challenge = currentChallenges [i];
			if (challenge == null || challenge.completed)
				continue;

			int value = 0;
			switch (challenge.kind)
			{
				case TG_Challenge.Kind.Distance:
					value = Mathf.FloorToInt (statistic.distanceCurrent);
					break;
				case TG_Challenge.Kind.Coins:
					value = statistic.coinCurrent;
					break;
				case TG_Challenge.Kind.Kills:
					value = statistic.enemyKilledCurrent;
					break;
				case TG_Challenge.Kind.Jumps:
					value = statistic.jumpTimesCurrent;
					break;
				case TG_Challenge.Kind.PowerUps:
					value = statistic.getPowerUpCurrent;
					break;
			}

			if (challenge.inOneRun)
				challenge.currentCounter = Mathf.Max (challenge.currentCounter, value);
			else
				challenge.currentCounter += value;

			ReassignCounter (challenge);
		}
	}
}
