// Stand-in for Stan's Assets Android Native billing (global namespace): a Play billing client that connects, lists
// the products registered with AndroidInAppPurchaseManager.AddProduct (the game registers none) and takes no
// payment. A purchase fails unless a test has called AndroidInAppPurchaseManager.SetPaidForTest for that SKU.
// Every answer arrives in the next frame.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UniRx;

/// <summary>
/// A product as Play billing describes it.
/// </summary>
public class GoogleProductTemplate
{
    public string SKU;

    public string Title { get; set; }

    public string Description { get; set; }

    public float Price { get; set; }

    public string LocalizedPrice { get; set; }

    public string PriceCurrencyCode { get; set; }
}

/// <summary>
/// An owned purchase.
/// </summary>
public class GooglePurchaseTemplate
{
    public string SKU;
}

/// <summary>
/// Products the store offers and purchases owned (bought and not yet consumed).
/// </summary>
public class AndroidInventory
{
    private readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    private readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

    public List<GoogleProductTemplate> Products
    {
        get { return products; }
    }

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return purchases; }
    }

    public bool IsProductPurchased(string SKU)
    {
        return purchases.Exists(p => p.SKU == SKU);
    }
}

/// <summary>
/// Outcome of a billing call; Purchase is the purchase it concerns.
/// </summary>
public class BillingResult
{
    public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase = null)
    {
        IsSuccess = isSuccess;
        Purchase = purchase;
    }

    public bool IsSuccess { get; private set; }

    public GooglePurchaseTemplate Purchase { get; private set; }
}

/// <summary>
/// The billing client.
/// </summary>
public interface AN_InAppClient
{
    event Action<BillingResult> ActionBillingSetupFinished;
    event Action<BillingResult> ActionRetrieveProducsFinished;
    event Action<BillingResult> ActionProductPurchased;
    event Action<BillingResult> ActionProductConsumed;

    AndroidInventory Inventory { get; }

    bool IsConnected { get; }

    bool IsConnectingToServiceInProcess { get; }

    bool IsProductRetrievingInProcess { get; }

    void Connect();

    void RetrieveProducDetails();

    void Purchase(string SKU);

    void Consume(string SKU);
}

/// <summary>
/// Holder of the billing client.
/// </summary>
public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>, AN_InAppClient
{
    private readonly AndroidInventory inventory = new AndroidInventory();
    private readonly List<GoogleProductTemplate> registered = new List<GoogleProductTemplate>();
    private readonly HashSet<string> paidForTest = new HashSet<string>();

    public event Action<BillingResult> ActionBillingSetupFinished;
    public event Action<BillingResult> ActionRetrieveProducsFinished;
    public event Action<BillingResult> ActionProductPurchased;
    public event Action<BillingResult> ActionProductConsumed;

    public static AN_InAppClient Client
    {
        get { return Instance; }
    }

    public AndroidInventory Inventory
    {
        get { return inventory; }
    }

    public bool IsConnected { get; private set; }

    public bool IsConnectingToServiceInProcess { get; private set; }

    public bool IsProductRetrievingInProcess { get; private set; }

    /// <summary>
    /// Registers a product that RetrieveProducDetails will list.
    /// </summary>
    public void AddProduct(GoogleProductTemplate template)
    {
        registered.Add(template);
    }

    /// <summary>
    /// Test hook (the game never calls it): the next Purchase of SKU ends paid, and the purchase is owned until
    /// consumed.
    /// </summary>
    public void SetPaidForTest(string SKU)
    {
        paidForTest.Add(SKU);
    }

    /// <summary>
    /// Connects; ActionBillingSetupFinished reports success in the next frame.
    /// </summary>
    public void Connect()
    {
        IsConnectingToServiceInProcess = true;
        MainThreadDispatcher.Post(_ =>
        {
            IsConnectingToServiceInProcess = false;
            IsConnected = true;
            ActionBillingSetupFinished?.Invoke(new BillingResult(true));
        }, null);
    }

    /// <summary>
    /// Lists the registered products in Inventory.Products; fails when not connected.
    /// </summary>
    public void RetrieveProducDetails()
    {
        IsProductRetrievingInProcess = true;
        MainThreadDispatcher.Post(_ =>
        {
            IsProductRetrievingInProcess = false;
            if (IsConnected)
            {
                inventory.Products.Clear();
                inventory.Products.AddRange(registered);
            }
            ActionRetrieveProducsFinished?.Invoke(new BillingResult(IsConnected));
        }, null);
    }

    /// <summary>
    /// Fails (not paid) unless SetPaidForTest was called for SKU, which this purchase then uses up.
    /// </summary>
    public void Purchase(string SKU)
    {
        bool paid = IsConnected && paidForTest.Remove(SKU);
        MainThreadDispatcher.Post(_ =>
        {
            GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = SKU };
            if (paid)
            {
                inventory.Purchases.Add(purchase);
            }
            ActionProductPurchased?.Invoke(new BillingResult(paid, purchase));
        }, null);
    }

    /// <summary>
    /// Uses up an owned purchase of SKU; fails when none is owned.
    /// </summary>
    public void Consume(string SKU)
    {
        MainThreadDispatcher.Post(_ =>
        {
            GooglePurchaseTemplate purchase = inventory.Purchases.Find(p => p.SKU == SKU);
            if (purchase != null)
            {
                inventory.Purchases.Remove(purchase);
            }
            ActionProductConsumed?.Invoke(new BillingResult(purchase != null, purchase ?? new GooglePurchaseTemplate { SKU = SKU }));
        }, null);
    }
}
