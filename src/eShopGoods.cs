/// <summary>
/// Lists shop goods kinds; IAP is 0, and IAP_Package is declared last with the value 4.
/// </summary>
public enum eShopGoods
{
	IAP,
	SpeedBuff,
	Gold,
	Meat,
	IAP_Package
}
