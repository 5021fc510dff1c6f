/*
 * Quest factor and reward parsed from strings; int.Parse throws on non-numeric or null input.
 */
using UnityEngine;

public class QuestValueDB {
	public int Factor;
	public int Reward;

	public QuestValueDB (string factor, string reward)  {
		Factor = int.Parse (factor);
		Reward = int.Parse (reward);
	}
}
