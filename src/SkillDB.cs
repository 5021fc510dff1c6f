/*
 * Skill row holding an eSkillType with a chance and a value.
 */
using UnityEngine;

public class SkillDB {
	public eSkillType Type;

	public float Chance;

	public float Value;

	public SkillDB() {
	}
}
