/*
 * Names two keys, Hash and Content, which take the values 0 and 1.
 */
namespace Encryption
{
	public enum ENCODEKEY
	{
		Hash,
		Content
	}
}
