/// <summary>
/// Lists seven property codes numbered 0–6: PAID, PAID_BONUS, then five FREE_ codes.
/// </summary>
public enum ePropertyCode
{
	PAID,
	PAID_BONUS,
	FREE_BUY_PRODUCT,
	FREE_AD,
	FREE_OP,
	FREE_SVC,
	FREE_GAME
}
