/*
 * Lists in-app purchase connection states; Unknown is zero, so it is the default.
 */
namespace Allanex.Service
{
	public enum eIAPConnect
	{
		Unknown,
		Success,
		Failed
	}
}
