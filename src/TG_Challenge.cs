/*
 * A challenge of TG_ChallengeManager's list. The run's end adds the run's statistic of its kind to
 * currentCounter (or keeps the best single run when inOneRun) until goal is reached.
 */
using System;

[Serializable]
public class TG_Challenge
{
	public enum Kind { Distance, Coins, Kills, Jumps, PowerUps }

	public string id;
	public Kind kind;
	public bool inOneRun;
	public int goal;
	public int bonusCoin;
	public string description;	//	I2 term (or a plain text) with {0} for the goal

	public bool completed;
	public int currentCounter;
}
