/*
 * Package variant of the IAP entry: on top of the base fields, it shows candy plus bonus as a
 * total (5000 candy with 500 bonus shows 5500) and the package name from its string ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopIAPPartPackItem : UIShopIAPPartItem
{
    public UIStringController Total;
    public UIStringController PackageName;

    // ----------------------------------------------------------------------

    public override void Initialize(UIShopIAPPart master, string id, string price)
    {
        base.Initialize(master, id, price);

        var tableData = GameHost.GameDB.ShopDic[id];
        int totalCount = tableData.CandyCount + tableData.BonusCount;
        Total.Value = totalCount;

        PackageName.ChangeStringID(tableData.GoodsStringID);
        
    }
}
