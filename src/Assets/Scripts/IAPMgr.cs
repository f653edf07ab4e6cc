/*
 * Connects to Unity IAP with two non-consumable products and keeps the controller in a static
 * field, so a later IAPMgr skips initialization. Buying either product sets its PlayerPrefs flag,
 * saves, and has GameEngine rebuild its store and equipment buttons.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPMgr : Singleton<IAPMgr>, IStoreListener
{
    public static IStoreController storeController;     // 초기화된 스토어
    public static string wataID = "watanabe";           // 와타나베 라켓 상품 ID
    public static string hardID = "hard";               // 하드 라켓 상품 ID

    void Start()
    {
        // 스토어는 한 번만 초기화
        if (storeController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance();
            builder.AddProduct(wataID, ProductType.NonConsumable);
            builder.AddProduct(hardID, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public static bool IsInitialized()
    {
        return storeController != null;
    }

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Before OnInitialized arrives, a purchase request is only logged and dropped.
            storeController.InitiatePurchase(productId);
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Any other product id still saves and completes without setting a flag.
        if (e.purchasedProduct.definition.id == wataID)
        {
            PlayerPrefs.SetInt("watanabeBought", 1);
        }
        else if (e.purchasedProduct.definition.id == hardID)
        {
            PlayerPrefs.SetInt("hardBought", 1);
        }
        PlayerPrefs.Save();

        // 상점, 장비 버튼 갱신
        GameEngine.instance.StartCoroutine(GameEngine.instance.StoreButtonInitialize());

        // Complete tells Unity IAP that the purchase is handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
    }
}
