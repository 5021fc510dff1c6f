/*
 * Meat purchase row. After the base setup it shows the entry's meat count and bonus count, and
 * hides the bonus object when the bonus is zero. A click asks the master to buy meat.
 */
using UnityEngine;

public class UIShopGamePartMeatItem : UIShopGamePartItem
{
    #region public - 유니티 바인드

    public UIStringController Bonus;
    public GameObject BonusObj;

    #endregion

    #region public - 510 초기화

    public override void Initialize(UIShopGamePart master, string id, int price)
    {
        base.Initialize(master, id, price);

        var shopDB = GameHost.GameDB.ShopDic[id];

        Name.Value = shopDB.MeatCount;

        Bonus.Value = shopDB.BonusCount;

        if (shopDB.BonusCount == 0)
        {
            BonusObj.SetActive(false);
        }

        BuyButton.onClick.AddListener(() =>
        {
            Master.BuyMeat(this);
        });
    }
    #endregion
}
