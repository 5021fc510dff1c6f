/*
 * Names six egg products, numbered 0 to 5 in the order declared.
 */
namespace Allanex.Service
{
	public enum eIAPProduct
	{
		Egg_2000,
		Egg_5000,
		Egg_10000,
		Egg_30000,
		Egg_50000,
		Egg_100000
	}
}
