/// <summary>
/// Gold purchase row. Each ReloadInfo shows the gold amount from GetRelevantShopGold, in short
/// form, before the base affordability check. A click asks the master to buy gold.
/// </summary>
public class UIShopGamePartGoldItem : UIShopGamePartItem
{
    #region public - 510 초기화

    public override void Initialize(UIShopGamePart master, string id, int price)
    {
        base.Initialize(master, id, price);

        Name.ShortValue = true;

        BuyButton.onClick.AddListener(() =>
        {
            Master.BuyGold(this);
        });
    }

    #endregion


    #region public - 520 정보 갱신

    public override void ReloadInfo()
    {
        var gold = GameHost.GameDB.GetRelevantShopGold();
        Name.Value = gold;

        base.ReloadInfo();
    }

    #endregion
}
