/// <summary>
/// Gives tutorial steps explicit values: Intro is -1, the steps run from 100 to 800 in hundreds,
/// and LastEpisode is 2000.
/// </summary>
public enum eTutorial
{
	Intro = -1,
	LearnCreate = 100,
	LearnUnion = 200,
	LearnLock = 300,
	BattleScreen = 400,
	LearnSlot = 500,
	MainMenu = 600,
	LearnBeastLevelUp = 700,
	ReturnToLobby = 800,
	LastEpisode = 2000
}
