using UnityEngine;

/// <summary>
/// Row of goods count with goods and gold bonus amounts.
/// </summary>
public class CandyShopDB {
	public int GoodsCount;
	public int GoodsBonusCount;
	public long GoldBonusCount;

	public CandyShopDB() {
	}
}
