/// <summary>
/// Lists two ways to acquire a speed-up: Purchase is 0 and AdsReward is 1.
/// </summary>
public enum eSpeedUpAcquirePath
{
	Purchase,
	AdsReward
}
