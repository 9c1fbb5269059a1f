// Stand-in for the store behind Unity IAP (billing is not rebuilt), named after Unity IAP's types: it answers
// unpaid, so a purchase fails and there is nothing to restore. Only a test's own call sets paid.
using System;

namespace UnityEngine.Purchasing {
    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class Product {
        public string id;
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {
        void InitiatePurchase(string productId);
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing {
        /// <summary>
        /// Whether the player's account owns the products; false unless a test sets it.
        /// </summary>
        public static bool paid;

        public static void Initialize(IStoreListener listener, params string[] productIds) => listener.OnInitialized(new Store(listener, productIds));

        class Store : IStoreController {
            readonly IStoreListener listener;
            readonly string[] productIds;

            public Store(IStoreListener listener, string[] productIds) {
                this.listener = listener;
                this.productIds = productIds;
            }

            public void InitiatePurchase(string productId) {
                Debug.Log("[store] buy " + productId + (paid ? ": paid" : ": not paid"));
                var product = new Product { id = productId };
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void RestoreTransactions(Action<bool> callback) {
                Debug.Log("[store] restore" + (paid ? "" : ": nothing owned"));
                if (paid) {
                    foreach (var id in productIds) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { id = id } });
                }
                callback(true);
            }
        }
    }
}
