/*
 * Lists four reward-video outcomes; UNKNOWN is zero, so it is the default.
 */
namespace ADServiceComponent
{
	public enum eRewardVideoResult
	{
		UNKNOWN,
		PLAY_COMPLETE,
		FAIL_LOAD,
		SOLD_OUT
	}
}
