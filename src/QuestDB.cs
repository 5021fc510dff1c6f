/*
 * Maps integer keys to QuestValueDB rows of factor and reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestDB {
	public Dictionary<int, QuestValueDB> Value = new Dictionary<int, QuestValueDB>();

	public QuestDB() {
	}
}
