/*
 * Plain data row for one shop item: type, string ID, amounts, time, bonus count and price.
 */
using UnityEngine;

public class ShopDB {
	public eShopGoods Type;
	public int GoodsStringID;
	public int CandyCount;
	public long GoldCount;
	public int MeatCount;
	public int Time;
	public int BonusCount;
	public int Price;
}
