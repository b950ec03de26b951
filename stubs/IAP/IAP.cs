// Stand-in for the Prime31 IAP combo billing plugin: a store that knows this game's two products, is never paid and owns nothing unless a test says so.
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;        // the store's text, e.g. "$0.99"
    public string description;
    public string currencySymbol;
    public string currencyCode;
}

public static class IAP
{
    // This game's catalogue: the products that the shop items of IAPService.json name.
    static readonly Dictionary<string, IAPProduct> products = new Dictionary<string, IAPProduct>
    {
        { "coins_100", new IAPProduct { productId = "coins_100", title = "100 coins", price = "$0.99" } },
        { "no_ads", new IAPProduct { productId = "no_ads", title = "No ads", price = "$1.99" } },
    };
    static readonly HashSet<string> paid = new HashSet<string>();
    static readonly List<string> owned = new List<string>();

    public static string Key { get; private set; }
    public static bool IsInitialized { get; private set; }

    public static void init(string androidPublicKey)
    {
        Key = androidPublicKey;
        IsInitialized = true;
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        var found = new List<IAPProduct>();
        if (androidSkus != null)
            foreach (var id in androidSkus)
            {
                IAPProduct p;
                if (id != null && products.TryGetValue(id, out p) && !found.Contains(p)) found.Add(p);
            }
        if (completionHandler != null) completionHandler(found);
    }

    public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        Purchase(productId, completionHandler);
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        Purchase(productId, completionHandler);
    }

    static void Purchase(string productId, Action<bool, string> completionHandler)
    {
        bool ok = productId != null && paid.Contains(productId);
        if (completionHandler != null) completionHandler(ok, ok ? productId : null);
    }

    public static void restoreCompletedTransactions(Action<string> completionHandler)
    {
        if (completionHandler == null) return;
        foreach (var id in owned.ToArray()) completionHandler(id);
    }

    // ---- Test-only calls; no start, setting or example uses them. ----

    /// <summary>For tests: purchases of this product id succeed.</summary>
    public static void MarkPaid(string productId) { paid.Add(productId); }
    /// <summary>For tests: restoring reports this product id.</summary>
    public static void MarkOwned(string productId) { if (!owned.Contains(productId)) owned.Add(productId); }
    /// <summary>For tests: the catalogue only, nothing paid or owned, not initialized.</summary>
    public static void Reset()
    {
        paid.Clear();
        owned.Clear();
        Key = null;
        IsInitialized = false;
    }
}
