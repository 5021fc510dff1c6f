/// <summary>
/// Lists skill act conditions: None is 0 and the default, Move is 1, Attack is 2.
/// </summary>
public enum eSkillActTermsType
{
	None,
	Move,
	Attack
}
