// Stand-in for Stan's Assets Ultimate Mobile billing (UM_InAppPurchaseManager): a store that connects, lists
// the game's products with their prices, answers every purchase unpaid and restores only what it recorded as
// paid in this run. Not the real library.
// Only a test's own call (internal, seen by the Tests assembly) makes the next purchase answer paid.
using System;
using System.Collections.Generic;

public class UM_InAppPurchaseManager
{
    private static StoreClient client = new StoreClient();
    private static List<UM_InAppProduct> inAppProducts = MakeProducts();

    public static StoreClient Client
    {
        get { return client; }
    }

    public static List<UM_InAppProduct> InAppProducts
    {
        get { return inAppProducts; }
    }

    // For tests: a fresh client (no handlers, not connected, nothing bought, unpaid).
    internal static void Reset()
    {
        client = new StoreClient();
        inAppProducts = MakeProducts();
    }

    private static List<UM_InAppProduct> MakeProducts()
    {
        return new List<UM_InAppProduct>
        {
            new UM_InAppProduct("pack1", true, "Gem Pack 1", "100 gems", 0.99f),
            new UM_InAppProduct("pack2", true, "Gem Pack 2", "200 gems", 1.99f),
            new UM_InAppProduct("pack3", true, "Gem Pack 3", "400 gems", 3.99f),
            new UM_InAppProduct("pack4", true, "Gem Pack 4", "800 gems", 7.99f),
            new UM_InAppProduct("tdnoads", false, "No Ads", "Removes the ads", 1.99f)
        };
    }

    private static UM_InAppProduct FindProduct(string id)
    {
        foreach (UM_InAppProduct product in inAppProducts)
        {
            if (product.id == id)
            {
                return product;
            }
        }
        return null;
    }

    public class StoreClient
    {
        public event Action<UM_BillingConnectionResult> OnServiceConnected;
        public event Action<UM_PurchaseResult> OnPurchaseFinished;

        private bool isConnected;
        private bool answerNextPaid;
        private HashSet<string> purchased = new HashSet<string>();

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public void Connect()
        {
            isConnected = true;
            if (OnServiceConnected != null)
            {
                OnServiceConnected(new UM_BillingConnectionResult(true));
            }
        }

        // For tests only: the next Purchase answers paid.
        internal void AnswerNextPurchasePaid()
        {
            answerNextPaid = true;
        }

        public void Purchase(string productId)
        {
            UM_InAppProduct product = FindProduct(productId);
            bool paid = answerNextPaid && product != null;
            answerNextPaid = false;
            UnityEngine.Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
            if (paid && !product.IsConsumable)
            {
                purchased.Add(productId);
            }
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(new UM_PurchaseResult(paid, product));
            }
        }

        // What was paid in this run and is not consumed is sent again, paid; nothing else.
        public void RestorePurchases()
        {
            UnityEngine.Debug.Log("Store: purchases restored: " + purchased.Count);
            foreach (string productId in new List<string>(purchased))
            {
                if (OnPurchaseFinished != null)
                {
                    OnPurchaseFinished(new UM_PurchaseResult(true, FindProduct(productId)));
                }
            }
        }

        public bool IsProductPurchased(string productId)
        {
            return purchased.Contains(productId);
        }

        public void Consume(string productId)
        {
            UnityEngine.Debug.Log("Store: consumed " + productId);
        }
    }
}
