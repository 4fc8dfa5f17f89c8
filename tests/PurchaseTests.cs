/*
 * Drives IAPManager from a menu built by StoryMenu. It checks the price lookup, a full-version
 * purchase that fails unpaid, a paid one that the local server refuses, and restore. It also
 * checks the preloader and error popups they show. Shop clears the store controller's static field
 * by reflection and the record of shown popups, so each test initialises the store afresh.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    /// <summary>A menu with the shop, its store connection made anew (the game keeps it in a static).</summary>
    static IAPManager Shop()
    {
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        AN_PoupsProxy.shown.Clear();
        StoryMenu.BuildGlobal(0);
        var iap = StoryMenu.BuildShop();
        // The frame runs Start, which connects the store.
        Host.Frame();
        return iap;
    }

    static GameObject Preloader => GlobalScript.Instance.preloader;

    [Fact]
    public void UnpaidFullVersionShowsTheErrorAndUnlocksNothing()
    {
        Host.Reset();
        UnityPurchasing.prices["lih_premium"] = "$2.99";
        var iap = Shop();
        Assert.Equal("$2.99", iap.GetProductInfo("lih_premium"));
        Assert.False(iap.ProductExists("lih_unknown"));
        iap.StartCoroutine(iap.BuyFullVersion());
        // The preloader shows as soon as the purchase starts, and hides on the next frame when it
        // fails.
        Assert.True(Preloader.activeSelf);
        Host.Frame();
        Assert.False(Preloader.activeSelf);
        Assert.False(iap.success);
        Assert.False(SaveUtilities.HasFullVersion);
        Assert.Equal("Error", AN_PoupsProxy.shown.Single().title);
        var message = (AndroidMessage)BaseAndroidPopup.open.Single();
        var closed = false;
        message.OnComplete += () => closed = true;
        // Sending "0" to the popup's callback completes it, which raises OnComplete.
        message.gameObject.SendMessage("onPopUpCallBack", "0");
        Assert.True(closed);
    }

    [Fact]
    public void PaidPurchaseRefusedByTheServerUnlocksNothing()
    {
        Host.Reset();
        var server = StoryMenu.StartServer();
        try
        {
            var iap = Shop();
            // The receipt's payload carries the order json and a signature for the server to
            // check.
            UnityPurchasing.MakeNextPurchasePaid("lih_premium", """{"Payload":"{\"json\":\"order-1\",\"signature\":\"c2ln\"}"}""");
            iap.StartCoroutine(iap.BuyFullVersion());
            Host.RunFor(0.5f);
            Assert.Contains("Store: purchase of lih_premium paid", Debug.logs);
            Assert.False(iap.waitingResult);
            Assert.False(Preloader.activeSelf);
            Assert.False(iap.success);
            Assert.False(SaveUtilities.HasFullVersion);
            Assert.Equal("Error", AN_PoupsProxy.shown.Single().title);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void RestoreRunsOnApplePlatformsOnly()
    {
        Host.Reset();
        var iap = Shop();
        iap.RestorePurchases();
        // On the default platform restore does nothing.
        Assert.False(Preloader.activeSelf);

        Application.platform = RuntimePlatform.IPhonePlayer;
        iap.RestorePurchases();
        Assert.True(Preloader.activeSelf);
        Host.RunFor(14);
        // On iPhone the preloader is still up at 14 s and gone by 16 s, and the restore message is
        // logged.
        Assert.True(Preloader.activeSelf);
        Host.RunFor(2);
        Assert.False(Preloader.activeSelf);
        Assert.Contains("iOS message \"Purchases restored!\": ", Debug.logs);
    }
}
