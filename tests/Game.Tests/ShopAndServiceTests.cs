using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The candy shop, IAP, reward ads, game services and the rate popup.
/// </summary>
public class ShopAndServiceTests
{
    /// <summary>
    /// The lobby's quest tab, which holds the book and the shop.
    /// </summary>
    private const int ShopTab = 4;

    [Fact]
    public void CandyShopSellsGoldAndSpeedBuffTime()
    {
        if (Fresh.Run()) return;

        WorldScene.BootToWorld();
        WorldScene.Lobby.MainMenu.RequestActiveTab(ShopTab);
        UIShopGamePart shop = GameHost.LobbyRuler.ShopGamePart;
        ShopDB goldPack = GameHost.GameDB.ShopDic["Gold_01"];
        ShopDB speedPack = GameHost.GameDB.ShopDic["SpeedBuff_01"];
        UserProperty.Candy.Value = goldPack.Price + 2 * speedPack.Price;
        long gold = UserProperty.Gold.Value;

        TestGame.Click(shop.GoldItemDic["Gold_01"].BuyButton);
        Assert.Equal(gold + GameHost.GameDB.GetRelevantShopGold(), UserProperty.Gold.Value);
        Assert.Equal(2 * speedPack.Price, UserProperty.Candy.Value);

        // A second pack adds its days to the running buff.
        Button speed = shop.SpeedItemDic["SpeedBuff_01"].BuyButton;
        TestGame.Click(speed);
        TestGame.Click(speed);
        Assert.Equal(0, UserProperty.Candy.Value);
        Assert.InRange(UserProperty.GetRemainShopSpeedBuffTime().TotalDays, 2 * speedPack.Time - 0.01, 2 * speedPack.Time);
        Assert.Equal(1.5f, Time.timeScale);
        Assert.True(WorldScene.Battle.SpeedUpIconHandler.SpeedUpBuffIconObj.activeSelf);

        StandIn.Frames(60);
        Assert.Equal(App.Instance.Lang.Word(50790010), App.Instance.UI.PopupWindow.Title.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void CandyShopRefusesWhatTheCandyCannotPay()
    {
        if (Fresh.Run()) return;

        WorldScene.BootToWorld();
        WorldScene.Lobby.MainMenu.RequestActiveTab(ShopTab);
        UIShopGamePart shop = GameHost.LobbyRuler.ShopGamePart;
        ShopDB meatPack = GameHost.GameDB.ShopDic["Meat_01"];
        UserProperty.Candy.Value = meatPack.Price - 1;
        long gold = UserProperty.Gold.Value;
        long meat = UserProperty.Meat.Value;

        UIShopGamePartMeatItem meatItem = shop.MeatItemDic["Meat_01"];
        TestGame.Click(meatItem.BuyButton);
        Assert.False(meatItem.BuyButton.enabled);
        TestGame.Click(shop.GoldItemDic["Gold_01"].BuyButton);
        Assert.False(shop.GoldItemDic["Gold_01"].BuyButton.enabled);
        Assert.Equal((meatPack.Price - 1L, gold, meat), (UserProperty.Candy.Value, UserProperty.Gold.Value, UserProperty.Meat.Value));

        UserProperty.Candy.Value = meatPack.Price;
        TestGame.Click(meatItem.BuyButton);
        Assert.Equal(meat + meatPack.MeatCount + meatPack.BonusCount, UserProperty.Meat.Value);
        Assert.Equal(0, UserProperty.Candy.Value);
    }

    [Fact]
    public void IapPurchaseGrantsCandyOnlyWhenPaid()
    {
        if (Fresh.Run()) return;

        WorldScene.BootToWorld(atTitle: () => StandIn.SceneBuilt += BuildIapRow);
        ListStoreProducts();
        OpenIapPanel();
        UIShopIAPPart iap = GameHost.LobbyRuler.ShopIAPPart;
        Assert.True(StandIn.RunUntil(() => iap.IsInitialized, TestGame.FrameLimit));
        const string sku = "com.meltalin.candy.price5000";
        ShopDB product = GameHost.GameDB.ShopDic[sku];
        UIWindowElement popup = App.Instance.UI.PopupWindow;
        long candy = UserProperty.Candy.Value;
        string saved = PlayerPrefs.GetString(UserProperty.SAVE_KEY, null);

        // The billing stand-in answers unpaid: the purchase is cancelled and grants nothing.
        TestGame.Click(iap.ItemDic[sku].BuyButton);
        StandIn.Frames(5);
        Assert.Equal(candy, UserProperty.Candy.Value);
        Assert.Equal(App.Instance.Lang.Word(50790030), popup.Title.text);
        Assert.Equal(saved, PlayerPrefs.GetString(UserProperty.SAVE_KEY, null));
        TestGame.Click(popup.RButton);

        AndroidInAppPurchaseManager.Instance.SetPaidForTest(sku);
        TestGame.Click(iap.ItemDic[sku].BuyButton);
        StandIn.Frames(5);
        Assert.Equal(candy + product.CandyCount + product.BonusCount, UserProperty.Candy.Value);
        Assert.Equal(App.Instance.Lang.Word(50790010), popup.Title.text);
        Assert.NotEqual(saved, PlayerPrefs.GetString(UserProperty.SAVE_KEY, null));
        Assert.Empty(AndroidInAppPurchaseManager.Instance.Inventory.Purchases);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RewardAdThatNeverLoadsGrantsOnlyTheSoldOutConsolation()
    {
        if (Fresh.Run()) return;

        WorldScene.BootToWorld(atTitle: WorldScene.ReturningPlayer);
        WorldScene.Lobby.MainMenu.RequestActiveTab(ShopTab);
        UIShopADPartItem candyAd = GameHost.LobbyRuler.ShopADPart.ItemDic[eCoolTime.ADCandy];
        UIWindowElement popup = App.Instance.UI.PopupWindow;
        long candy = UserProperty.Candy.Value;

        // Offline no ad can load: "no ad is ready", nothing granted, the game resumes.
        StandIn.Internet = NetworkReachability.NotReachable;
        TestGame.Click(candyAd.ADButton);
        Assert.True(App.Instance.IsPaused);
        StandIn.Frames(60);
        Assert.Equal(App.Instance.Lang.Word(50780011), popup.Content.text);
        TestGame.Click(popup.RButton);
        Assert.Equal(candy, UserProperty.Candy.Value);
        Assert.False(UserProperty.IsUnderCoolTime(eCoolTime.ADCandy));
        Assert.False(App.Instance.IsPaused);

        // An ad reported ready that never opens: the wait for it ends in "the ad was not
        // finished", nothing granted, the game resumes.
        StandIn.Internet = NetworkReachability.ReachableViaLocalAreaNetwork;
        typeof(GoogleMobileAd).GetProperty(nameof(GoogleMobileAd.IsRewardedVideoReady)).SetValue(null, true);
        TestGame.Click(candyAd.ADButton);
        StandIn.Frames(300);
        Assert.Equal(App.Instance.Lang.Word(50780010), popup.Content.text);
        TestGame.Click(popup.RButton);
        Assert.Equal(candy, UserProperty.Candy.Value);
        Assert.False(App.Instance.IsPaused);
        typeof(GoogleMobileAd).GetProperty(nameof(GoogleMobileAd.IsRewardedVideoReady)).SetValue(null, false);

        // Online the ad network answers every load with no fill; after two failed loads the ad
        // counts as sold out, and the shop gives the reward once its notice is closed.
        StandIn.Internet = NetworkReachability.ReachableViaLocalAreaNetwork;
        StandIn.Frames(60, 0.2f);
        TestGame.Click(candyAd.ADButton);
        StandIn.Frames(60);
        Assert.Equal(App.Instance.Lang.Word(50780012), popup.Content.text);
        Assert.Equal(candy, UserProperty.Candy.Value);
        TestGame.Click(popup.RButton);
        Assert.Equal(candy + GameHost.GameDB.ADCandyReward, UserProperty.Candy.Value);
        Assert.True(UserProperty.IsUnderCoolTime(eCoolTime.ADCandy));
        Assert.False(candyAd.ADButton.enabled);
        Assert.False(App.Instance.IsPaused);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void GameServiceLoginFailsAsNotConnected()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        WorldScene.ReturningPlayer();
        UserProperty.SaveAllData();

        Fresh.Restart(nameof(GameServiceLoginFailsAsNotConnected_Restarted));
    }

    /// <summary>
    /// A player past the tutorial starts on a phone: the title logs in to Play Games first.
    /// </summary>
    public void GameServiceLoginFailsAsNotConnected_Restarted()
    {
        TestGame.Reset(keepSave: true);
        StandIn.Platform = RuntimePlatform.Android;
        SceneManager.LoadScene("App");

        Assert.NotNull(TestGame.RunToTitle());
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.False(File.Exists(PhoneInfo.GetSavePath("DeniedGameServiceLogin")));

        // Not logged in: the leaderboard button asks for a login instead of opening the board.
        App.Instance.GameService.ShowLearderboardUI();
        Assert.Equal(GPConnectionState.STATE_CONNECTING, GooglePlayConnection.State);
        StandIn.Frames(5);
        App.Instance.GameService.ShowAchievementUI();
        StandIn.Frames(5);

        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RatePopupFollowsANewBeastAtTheFiftiethAndOpensTheStore()
    {
        if (Fresh.Run()) return;

        // Two 1000040s, with the stage that lets them merge cleared and the meat it costs.
        const int beast = 1000040;
        LobbyTests.BootLobby(6, beast, beast);
        UIWindowElement popup = App.Instance.UI.PopupWindow;
        UserProperty.Meat.Value = GameHost.GameDB.GetBeastUnionCost(beast);
        LobbyTests.Drag(GameHost.LobbyRuler.Babies[0], GameHost.LobbyRuler.Babies[1]);
        Assert.Equal(1000050, UserProperty.BeastKnownMaxID);
        StandIn.Frames(90);
        TestGame.Click(WorldScene.Lobby.NewBeast.Okay);

        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(App.Instance.Lang.Word(99000100), popup.Title.text);
        TestGame.Click(popup.RButton);
        Assert.Equal(new[] { "market://details?id=com.example.app" }, StandIn.OpenedUrls);
        Assert.True(UserProperty.DidRating);

        // The store app takes the player away and back; the rating is remembered.
        StandIn.Pause(true);
        StandIn.Pause(false);
        Assert.True(UserProperty.DidRating);
        Assert.Equal(1, PlayerPrefs.GetInt("Option_DidRating"));
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The store lists every product of the shop table, as the Play Console would.
    /// </summary>
    private static void ListStoreProducts()
    {
        foreach (var pair in GameHost.GameDB.ShopDic)
        {
            if (pair.Value.Type == eShopGoods.IAP || pair.Value.Type == eShopGoods.IAP_Package)
            {
                AndroidInAppPurchaseManager.Instance.AddProduct(new GoogleProductTemplate { SKU = pair.Key });
            }
        }
    }

    /// <summary>
    /// What the lobby scene holds for the shop beyond WorldScene's build: the IAP row's item.
    /// </summary>
    private static void BuildIapRow(GameObject root)
    {
        if (root.name == "SubScene_Lobby")
        {
            UIShopBookTypeElement row = root.GetComponent<SubScene_Lobby>().ShopIAPElement;
            row.ItemSample = new GameObject("ItemSample");
            row.ItemSample.transform.SetParent(row.transform, false);
            StandIn.AddSceneComponent<UIShopIAPPartItem>(row.ItemSample);
        }
    }

    /// <summary>
    /// The shop's IAP panel, which checks the store when it opens, beside the shop's rows; then the
    /// shop tab opens.
    /// </summary>
    private static void OpenIapPanel()
    {
        GameObject panel = new GameObject("IAPPanel");
        panel.transform.SetParent(WorldScene.Lobby.ShopIAPElement.transform.parent, false);
        StandIn.AddSceneComponent<UIShopIAPInitializeCheck>(panel);
        WorldScene.Lobby.MainMenu.RequestActiveTab(ShopTab);
    }
}
