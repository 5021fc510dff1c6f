/*
 * Base shop row. Initialize stores the master, id and price, takes the icon by id, and formats the
 * cost with thousands separators, so 12500 becomes "12,500". ReloadInfo enables the buy button
 * when Candy is at least Price. Otherwise it disables the button and fills the gauge with the
 * current candy's ratio toward the price. Subclasses override both methods and call the base
 * versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopGamePartItem : MonoBehaviour
{
    #region public - 유니티 바인드

    public UIStringController Name;
    public Image Icon;
    public Button BuyButton;
    public Text Cost;
    public Slider CostGauge;

    #endregion

    #region protected - 로컬 변수

    protected int Price;
    protected UIShopGamePart Master;

    #endregion

    #region protected - 엑세스 변수

    protected string ID { get; set; }

    #endregion

    #region public - 501 초기화

    public virtual void Initialize(UIShopGamePart master, string id, int price)
    {
        Master = master;
        ID = id;
        Price = price;

        var shopDB = GameHost.GameDB.ShopDic[id];

        Icon.sprite = App.Instance.UIElements.ShopIconDic[id];
        Cost.text = string.Format("{0:#,##0}", price);
    }

    #endregion

    #region public - 502 정보 갱신

    public virtual void ReloadInfo()
    {
        if (UserProperty.Candy.Value >= Price)
        {
            SetEnableLevelButton();
        }
        else
        {
            SetDisableLevelButton();
            // Must follow SetDisableLevelButton, which resets the gauge to 0.
            CostGauge.value = UserProperty.Candy.GetRatio(Price);
        }
    }

    #endregion

    #region public - 504 버튼 설정
    public void SetEnableLevelButton()
    {
        BuyButton.enabled = true;
        BuyButton.image.color = GameHost.Bind.BaseEnableColorCandy;

        CostGauge.value = 1f;
    }

    public void SetDisableLevelButton()
    {
        BuyButton.enabled = false;
        BuyButton.image.color = GameHost.Bind.BaseDisableColor;

        CostGauge.value = 0f;
    }
    #endregion
}
