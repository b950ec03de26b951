/*
 * Wraps the native in-app purchase plugin in a service held as an asset. Init must run first: it
 * passes the store key and starts a price load for every shop item, and later GetPrice calls read
 * that cache or load a single product when it misses. Purchase uses the consumable or
 * non-consumable call depending on the product's flag. RestorePurchases stores the player and
 * returns each restored product id to the matching RealMoneyShopItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable, so the per-store ids and the consumable flag can be edited on the shop item assets
/// that hold it.
/// </summary>
[System.Serializable]
public class InAppProduct  {
    public string appStoreInAppId;
    public string googlePlayInAppId;


    /// <summary>
    /// Used for purchases, price lookups and cache keys. Debug builds always get the fixed Android
    /// test product id; other builds get the Google Play id.
    /// </summary>
    public string ProductID {
        get {
            if (Debug.isDebugBuild) {
                return "android.test.purchased";              
            }
            return googlePlayInAppId;
        }
    }

    public bool consumable;
}

public class IAPService : ScriptableObject {
    /// <summary>
    /// Assigned by the boot scene in Initialization.Awake. Shop items read it, so it must be set
    /// before any price or purchase request.
    /// </summary>
    public static IAPService Instance;

    /// <summary>
    /// Keyed by the productId the store returns, which must equal InAppProduct.ProductID for
    /// TryGetProduct to find a cached entry.
    /// </summary>
    Dictionary<string,IAPProduct> cachedProducts =new Dictionary<string, IAPProduct>();

    System.Action<bool> restoreTransactionCallback;

    /// <summary>
    /// Kept because the restore callback receives only a product id and would otherwise not know
    /// which player to credit.
    /// </summary>
    Player player;

    public List<RealMoneyShopItem> shopItems;

    /// <summary>
    /// The callback runs only after a store price is known. If the product cannot be loaded, it
    /// never runs.
    /// </summary>
    public void GetPrice(InAppProduct product, System.Action<Money> callback) {
        TryGetProduct(product, (iAPProduct) => {
            var money = new Money(iAPProduct.price, MoneyType.Real);
            money.currencyCode = iAPProduct.currencyCode;
            if (callback != null)
                callback(money);
        });
    }

    public void Purchase(InAppProduct product, System.Action<bool,string> callback) {
            if (product.consumable) {
                IAP.purchaseConsumableProduct(product.ProductID, (bool status, string transaction) => {
                    if (callback != null)
                        callback(status, transaction);
                });
            }
            else {
                IAP.purchaseNonconsumableProduct(product.ProductID, (bool status, string transaction) => {
                    if (callback != null)
                        callback(status, transaction);
                });
            }
        
    }

    /// <summary>
    /// The callback reports true as soon as the restore request is sent, before any restored item
    /// has been applied.
    /// </summary>
    public void RestorePurchases(Player player, System.Action<bool> callback) {
        this.player = player;
        IAP.restoreCompletedTransactions(RestorePurchase);
        if (callback != null)
            callback(true);
    }

    void RestoreTransactionsFinishHandler() {
    }

    void RestoreTransactionsFailedHandler(string error) {
    }
    /// <summary>
    /// Compares against the Google Play id rather than ProductID. Every shop item that matches is
    /// restored, so two items sharing an id would both apply.
    /// </summary>
    void RestorePurchase(string productID) {
        foreach (var shopItem in shopItems) {
            if (shopItem.product.googlePlayInAppId==productID) {
                shopItem.Restore(player);
            }
        }
    }

    /// <summary>
    /// Both id lists are filled in the same order, so the plugin gets parallel arrays. The callback
    /// receives the whole cache, not only the products requested here.
    /// </summary>
    void LoadProducts(List<InAppProduct> products, System.Action<Dictionary<string,IAPProduct>> callback = null) {
        List<string> appStoreIDs = new List<string>();
        List<string> googlePlayIDs = new List<string>();
        foreach (var iap in products) {
            appStoreIDs.Add(iap.appStoreInAppId);
            googlePlayIDs.Add(iap.googlePlayInAppId);
        }
        IAP.requestProductData(appStoreIDs.ToArray(), googlePlayIDs.ToArray(), (List<IAPProduct> productList) => {
            CacheProducts(productList);
            if (callback != null)
                callback(cachedProducts);
        });
    }

    void CacheProducts(List<IAPProduct> productList) {
        // A null list leaves the cache unchanged. An id that is already cached is overwritten with
        // the newer product.
        if (productList == null)
            return;
        foreach (var product in productList) {
            if (cachedProducts.ContainsKey(product.productId)) {
                cachedProducts[product.productId] = product;
            }
            else {
                cachedProducts.Add(product.productId, product);
            }
        }
    }



    /// <summary>
    /// With a null callback nothing is loaded. On a miss the product is requested alone, and the
    /// callback fires only if the reply contains its id.
    /// </summary>
    void TryGetProduct(InAppProduct product, System.Action<IAPProduct> callback) {
        if (callback != null) {
            if (cachedProducts.ContainsKey(product.ProductID)) {
                callback(cachedProducts[product.ProductID]);
            }
            else {
                var productsToLoad = new List<InAppProduct>() { product };
                LoadProducts(productsToLoad, (products) => {
                    if (products != null && products.ContainsKey(product.ProductID)) {
                        callback(products[product.ProductID]);
                    }                
                });
            }
        }
    }

    public string androidPublicKey;

    /// <summary>
    /// The product load started here does not wait. It only fills the cache, so a GetPrice call
    /// made before it finishes triggers its own single-product load.
    /// </summary>
    public void Init() {
        IAP.init(androidPublicKey);
        var iaps = new List<InAppProduct>();
        foreach (var shopItem in shopItems) {
            iaps.Add(shopItem.product);
        }
        LoadProducts(iaps);
    }
}
