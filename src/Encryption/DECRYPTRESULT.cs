/*
 * Lists decrypt outcomes: Success is zero, followed by a hash failure and an unknown failure.
 */
namespace Encryption
{
	public enum DECRYPTRESULT
	{
		Success,
		Fail_Hash,
		Fail_Unknown
	}
}
