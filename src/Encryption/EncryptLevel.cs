/*
 * Gives two internal levels explicit values: HIGH is 256 and MID is 128.
 */
namespace Encryption
{
	internal enum EncryptLevel
	{
		HIGH = 256,
		MID = 128
	}
}
