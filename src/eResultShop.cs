/// <summary>
/// Lists shop result codes; SUCCESS is zero, and the four other codes take values 1 to 4.
/// </summary>
public enum eResultShop
{
	SUCCESS,
	NO_ID,
	CANCEL,
	DISCONNECT,
	SORRYMAN
}
