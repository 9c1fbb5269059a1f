/*
 * Sells the no-ads product, whose id is sku plus .noads, through Unity IAP. Awake sets the static
 * instance and registers this listener, and OnInitialized keeps the controller that BuyNoAd and
 * RestorePurchases use. Each processed purchase turns off both kinds of ad on Core, hides the
 * banner, runs the optional callback and returns Complete; a failure shows an alert with its
 * reason.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the no-ads product from the store. A completed purchase, or a restored one, makes the game banner and
/// interstitial free.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

    public static Purchaser instance;

    public Action callback;

    IStoreController controller;

    string noAdsProduct {
        get { return Settings.instance.sku + ".noads"; }
    }

    void Awake() {
        instance = this;
        UnityPurchasing.Initialize(this, noAdsProduct);
    }

    public void OnInitialized(IStoreController controller) {
        this.controller = controller;
    }

    public void BuyNoAd() {
        controller.InitiatePurchase(noAdsProduct);
    }

    public void RestorePurchases() {
        controller.RestoreTransactions(result => Debug.Log("Restore: " + result));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        Core.instance.isBannerFree = true;
        Core.instance.isInterstitialFree = true;
        Functions_Native.HideBannerAD();
        if (callback != null) {
            callback();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        GameManager.instance.Alert("购买未完成: " + reason);
    }
}
