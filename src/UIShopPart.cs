/// <summary>
/// Popup helpers shared by the shop parts. Each builds a UIWindowInfo with a localized title and
/// content, only the right button active, and a BackAction that runs the right button's action.
/// ShowAlertFail formats the error code into its content. ShowIAPSuccess first adds candy plus
/// bonus and gold from the ShopDic row to the user and saves all data, then shows a popup whose
/// confirm rewards equipment once AccountLevel reaches EquipFindAllowAccountLevel. The other popups
/// have empty actions, and the heights are 140 for fail, 100 for cancel and 95 for success.
/// </summary>
public class UIShopPart
{
    public void ShowAlertFail(eResultShop errorCode)
    {
        var lang = App.Instance.Lang;
        var info = new UIWindowInfo()
        {
            Title = lang.Word(50790020),    // 에러가 생겼습니다.
            Content = string.Format(lang.Word(50790021), errorCode),    // 결제가 완료되지 않았습니다.
        };

        info.LBActive = false;
        info.MBActive = false;
        info.RBActive = true;
        info.RBttnText = lang.Word(10);     // 확인
        info.RBttnAction = delegate ()
        {

        };

        info.BackAction = delegate ()
        {
            info.RBttnAction();
        };

        info.WidthSize = 150;
        info.HeightSize = 140;
        App.Instance.UI.ShowPopupWindow(info);
    }

    public void ShowAlertCancel()
    {
        var lang = App.Instance.Lang;
        var info = new UIWindowInfo()
        {
            Title = lang.Word(50790030),    // 취소되었습니다.
            Content = lang.Word(50790031),    // 결제가 취소되었습니다.
        };

        info.LBActive = false;
        info.MBActive = false;
        info.RBActive = true;
        info.RBttnText = lang.Word(10);     // 확인
        info.RBttnAction = delegate ()
        {

        };

        info.BackAction = delegate ()
        {
            info.RBttnAction();
        };

        info.WidthSize = 150;
        info.HeightSize = 100;
        App.Instance.UI.ShowPopupWindow(info);
    }

    public void ShowIAPSuccess(string itemKey)
    {
        int candyCount = GameHost.GameDB.ShopDic[itemKey].CandyCount;
        candyCount += GameHost.GameDB.ShopDic[itemKey].BonusCount;
        long goldCount = GameHost.GameDB.ShopDic[itemKey].GoldCount;
        UserProperty.Candy.Value += candyCount;
        UserProperty.Gold.Value += goldCount;

        var lang = App.Instance.Lang;
        var info = new UIWindowInfo()
        {
            Title = lang.Word(50790010),    // 구매 완료
            Content = lang.Word(50790011),    // 구매 완료합니다.
        };

        info.LBActive = false;
        info.MBActive = false;
        info.RBActive = true;
        info.RBttnText = lang.Word(10);     // 확인
        info.RBttnAction = delegate ()
        {
            if (UserProperty.AccountLevel.Value >= GameHost.GameDB.EquipFindAllowAccountLevel)
                GameHost.LobbyRuler.RewardEquipItem();
        };

        info.BackAction = delegate ()
        {
            info.RBttnAction();
        };

        info.WidthSize = 150;
        info.HeightSize = 95;

        UserProperty.SaveAllData();       // Save now

        App.Instance.UI.ShowPopupWindow(info);
    }

    public void ShowGamePartSuccess()
    {
        var lang = App.Instance.Lang;
        var info = new UIWindowInfo()
        {
            Title = lang.Word(50790010),    // 구매 완료
            Content = lang.Word(50790011),    // 구매 완료합니다.
        };

        info.LBActive = false;
        info.MBActive = false;
        info.RBActive = true;
        info.RBttnText = lang.Word(10);     // 확인
        info.RBttnAction = delegate ()
        {

        };

        info.BackAction = delegate ()
        {
            info.RBttnAction();
        };

        info.WidthSize = 150;
        info.HeightSize = 95;

        App.Instance.UI.ShowPopupWindow(info);
    }
}
