/*
 * Holds one localized string for each eLang for a single text entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizeDB {
	public Dictionary<eLang, string> Word = new Dictionary<eLang, string>();

	public LocalizeDB ()  {
	}
}
