/*
 * Single IAP shop entry filled from the ShopDic row for its id. It shows the icon, candy count,
 * bonus, gold bonus and store price, and its buy button forwards the click to Master.BuyGoods.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopIAPPartItem : MonoBehaviour
{
    public UIStringController Name;
    public UIStringController Bonus;
    public GameObject BonusObj;
    public UIStringController Omake;
    public GameObject OmakeObj;
    public Image Icon;
    public Button BuyButton;
    public Text Cost;
    protected UIShopIAPPart Master;
    
    /// <summary>
    /// Read by UIShopIAPPart when it decides whether a purchase is recorded as a package.
    /// </summary>
    public eShopGoods ItemType { get; set; }
    protected string ID { get; set; }

    // ----------------------------------------------------------------------

    public virtual void Initialize(UIShopIAPPart master, string id, string price)
    {
        Master = master;
        ID = id;
        // Both ShopDic and ShopIconDic are indexed directly, so a missing id throws.
        ShopDB tableData = GameHost.GameDB.ShopDic[id];

        Icon.sprite = App.Instance.UIElements.ShopIconDic[id];

        Name.Value = tableData.CandyCount;

        Bonus.Value = tableData.BonusCount;
        ItemType = tableData.Type;

        // Bonus gets its value even when zero; the object is only hidden, and nothing here shows
        // it again.
        if (tableData.BonusCount == 0)
            BonusObj.SetActive(false);

        // ShortValue is set before Value, so the gold count uses the short form.
        Omake.ShortValue = true;
        Omake.Value = tableData.GoldCount;
        if (tableData.GoldCount == 0)
            OmakeObj.SetActive(false);

        Cost.text = price;

        // One listener is added per Initialize call.
        BuyButton.onClick.AddListener(delegate ()
        {
            Master.BuyGoods(this);
        });

    }
}
