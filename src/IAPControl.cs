/*
 * Sets up Unity IAP with five non-consumable products whose IDs come from the inspector strings,
 * and turns completed purchases into game rewards. Start keeps the object across scene loads,
 * publishes it as Instance and begins initialization. The store then calls OnInitialized, which
 * fills the static controller and extension fields. BuyProductID starts a purchase only after that
 * callback has run, and ProcessPurchase matches the product ID to save the remove-ads flag or
 * unlock an entry in slnvControl.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
public class IAPControl : MonoBehaviour , IStoreListener
{
    public static IAPControl Instance;
    /// <summary>
    /// Static, so it is shared by every instance; Start skips initialization once it is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public string removeads,buy1,buy2,buy3,buy4;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeads, ProductType.NonConsumable);
        builder.AddProduct(buy1, ProductType.NonConsumable);
        builder.AddProduct(buy2, ProductType.NonConsumable);
        builder.AddProduct(buy3, ProductType.NonConsumable);
        builder.AddProduct(buy4, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both values are assigned together in OnInitialized, so until then every purchase request
        // is refused.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productID)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productID);
            // Unknown IDs and products the store marks as unavailable are only logged, and no
            // purchase starts.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("fails");
            }
        }
        else
        {
            Debug.Log("fails");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Pass");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Init fails");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // These are ordinal, case-sensitive matches against the configured IDs; buy1 to buy4
        // unlock nv entries 3 to 6.
        if (String.Equals(args.purchasedProduct.definition.id, removeads, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("removeAds", 1);
            MenuDemoControl.Instance.removeadsCallBack();

        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy1, StringComparison.Ordinal))
        {
            slnvControl.Instance.nv[3].UnlockMe();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy2, StringComparison.Ordinal))
        {
            slnvControl.Instance.nv[4].UnlockMe();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy3, StringComparison.Ordinal))
        {
            slnvControl.Instance.nv[5].UnlockMe();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy4, StringComparison.Ordinal))
        {
            slnvControl.Instance.nv[6].UnlockMe();
        }
        else
        {

        }
        // Complete is returned for every product, including IDs that match none of the branches,
        // so the store treats each purchase as finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("fails");
    }
}
