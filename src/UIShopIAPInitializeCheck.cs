/*
 * Controls the IAP goods UI each time the object is enabled. Without a network it only hides the
 * goods, and if the shop part is already initialized it does nothing. Otherwise it initializes the
 * IAP system with ShopIAPPart.ShowIAPSuccess as callback, shows the waiting mask and runs a
 * UniRx-wrapped coroutine. That coroutine connects, waits, checks the product list, and then
 * either builds the goods through ShopIAPPart.Initialize or offers a retry/close popup. canceler
 * holds the running subscription, which is disposed on failure and on disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Allanex.Service;

public class UIShopIAPInitializeCheck : MonoBehaviour
{
    [Header("[Display]")]
    public UIBlockerIndicator WaitingMask;
    public GameObject ShopClosedMask;
    public GameObject GoodsUI;

    [Header("[Option]")]
    bool isTestMode;
    bool isRetry;
    IDisposable canceler;

    // ============================================================= //

    void OnEnable()
    {
        // Reset so the first attempt after enabling uses the short delay.
        isRetry = false;
        WaitingMask.gameObject.SetActive(false);
        ShopClosedMask.SetActive(false);
        // Offline, the goods stay hidden and both masks stay off.
        if (PhoneInfo.IsEnableNetwork == false)
        {
            GoodsUI.SetActive(false);
            return;
        }

        // 게임 상점 비켜~! :: 이미 초기화했다면 패스~!
        var shopPart = GameHost.LobbyRuler.ShopIAPPart;
        // Already built, so GoodsUI is left exactly as it was.
        if (shopPart.IsInitialized == true)
            return;

        // 실제 접속 
        App.Instance.IAPSystem.Initialize(shopPart.ShowIAPSuccess);
        StartIAPInit();

        // The goods stay hidden until the coroutine succeeds and turns them back on.
        GoodsUI.SetActive(false);
    }

    void StartIAPInit()
    {
        WaitingMask.gameObject.SetActive(true);
        WaitingMask.Indicator.gameObject.SetActive(true);

        if (isTestMode == false)
            canceler = Observable.FromCoroutine(WaitForInitialize).Subscribe();
        else
            canceler = Observable.FromCoroutine(TestWaitForInitialize).Subscribe();
    }

    IEnumerator WaitForInitialize()
    {
        var iapSystem = App.Instance.IAPSystem;
        iapSystem.Connect();

        // The wait is 1.5 s on a retry and 0.5 s on the first try; after it, WaitForIAPSystem
        // polls every frame until connecting finishes.
        if (isRetry == true)    // 다시 도전할땐 waking을 기다리지 않고 딜레이만 준수한다. :: 이미 waking에서 시간을 조금 가져오기 때문
            yield return new WaitForSecondsRealtime(1.5f);
        else
            yield return new WaitForSecondsRealtime(0.5f);

        yield return WaitForIAPSystem();

        // 에러가 없으면 제품이 체크는데 에러가 있다면 초기화 에러로 팝업
        bool isReady = false;
        // Success requires a connection and at least one product; a null or empty product list
        // counts as failure.
        if (iapSystem.IsConnected == true && App.Instance.IAPSystem.Products != null && App.Instance.IAPSystem.Products.Count >= 1)
        {
            // 성공적으로 데이터 가져옴
            isReady = true;
        }

        if (isReady == false)
        {
            WaitingMask.Indicator.gameObject.SetActive(false);
            // Retry marks isRetry and starts a fresh subscription; Return hides the waiting mask
            // and shows the shop-closed mask instead.
            App.Instance.UI.ShowNetworkFailPopup(delegate ()
            {
                // Retry
                isRetry = true;
                StartIAPInit();
            },
            delegate ()
            {
                // Return
                WaitingMask.gameObject.SetActive(false);
                ShopClosedMask.SetActive(true);
            });

            // The coroutine disposes its own subscription before ending.
            canceler.Dispose();
            canceler = null;
            yield break;
        }

        // 여까진 무조건 로딩에 쓰인다고 본다, ㅇㅋ?
        yield return null;

        // 상품 셋팅
        InitializeIAPGoods();

        // 재로딩 ㄱㄱ
        GoodsUI.SetActive(false);
        yield return null;
        GoodsUI.SetActive(true);

        yield return new WaitForSecondsRealtime(0.5f);
        // The waiting mask stays up half a second after the goods appear.
        WaitingMask.gameObject.SetActive(false);
    }

    IEnumerator WaitForIAPSystem()
    {
        var iapSystem = App.Instance.IAPSystem;
        while (iapSystem.IsConnectingInProgress == true)
            yield return null;
    }

    void InitializeIAPGoods()
    {
        // Create payload
        Dictionary<string, IAPProduct> validProducts = App.Instance.IAPSystem.Products;
        Dictionary<string, string> priceDic = new Dictionary<string, string>();
        foreach (KeyValuePair<string, IAPProduct> product in validProducts)
        {
            // Every store product with its display price is passed on; keys come from a
            // dictionary, so Add cannot meet a duplicate.
            priceDic.Add(product.Key, product.Value.DisplayPrice);
        }

        // Initialize
        GoodsUI.SetActive(true);       // UI를 켜기 전에 상품 정보를 불러, 버튼 사이즈가 틀어진다.
        GameHost.LobbyRuler.ShopIAPPart.Initialize(priceDic);
    }

    //////////////////////////////////////////////////////////////////////////////////////

    IEnumerator TestWaitForInitialize()
    {
        // The test path skips the network and uses a fixed table of ten prices.
        yield return null;

        // 상품 셋팅
        TestInitializeIAPGoods();

        // 재로딩 ㄱㄱ
        GoodsUI.SetActive(false);
        yield return null;
        GoodsUI.SetActive(true);

        yield return new WaitForSecondsRealtime(1.0f);
        WaitingMask.gameObject.SetActive(false);
    }

    void TestInitializeIAPGoods()
    {
        // Goods whose keys are missing from this table are hidden by ShopIAPPart.Initialize.
        Dictionary<string, string> priceDic = new Dictionary<string, string>()
        {
            { "com.wbw.candy.price2000",    "$ 1.99" },
            { "com.wbw.candy.price5000",    "$ 4.99" },
            { "com.wbw.candy.price10000",   "$ 9.99" },
            { "com.wbw.candy.price30000",   "$ 29.99" },
            { "com.wbw.candy.price50000",   "$ 49.99" },
            { "com.wbw.candy.price100000",  "$ 99.99" },
            { "com.wbw.pack.onetime.first.price5000",   "$ 4.99" },
            { "com.wbw.pack.onetime.first.price10000",  "$ 9.99" },
            { "com.wbw.pack.onetime.first.price30000",  "$ 29.99" },
            { "com.wbw.pack.onetime.first.price50000",  "$ 49.99" },
        };

        // Initialize
        GoodsUI.SetActive(true);       // UI를 켜기 전에 상품 정보를 불러, 버튼 사이즈가 틀어진다.
        GameHost.LobbyRuler.ShopIAPPart.Initialize(priceDic);
    }

    // ============================================================= //

    void OnDisable()
    {
        // Disposing stops a coroutine that is still running; canceler is not cleared here, and a
        // later StartIAPInit overwrites it.
        if (canceler != null)
            canceler.Dispose();
    }
}
