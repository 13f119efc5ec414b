using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaserTests : SceneTest
{
    /// <summary>
    /// Finds the scene's Purchaser among the engine's objects; First throws if there is none.
    /// </summary>
    static Purchaser Purchaser => Engine.objects.Select(o => o.GetComponent<Purchaser>()).First(p => p != null);

    [Fact]
    public void EveryPurchaseIsUnpaidUnlessTheTestPays()
    {
        var buys = new Action[] { Purchaser.Buy100Coins, Purchaser.Buy300Coins, Purchaser.BuyMaxPlusOneLife, Purchaser.BuyNoADS,
            Purchaser.BuyFreeContinue, Purchaser.BuyNoAdsAndFreeContinue, Purchaser.BuyConsumable };
        foreach (Action buy in buys)
            buy();
        // Counts occurrences of the failure text in the log, expecting one per buy.
        Assert.Equal(buys.Length, Log.Split("OnPurchaseFailed: FAIL").Length - 1);
        Assert.Equal((50, 1), (Player.gold, Player.lifeCount));
        Assert.False(PlayerPrefs.HasKey("NoAds") || PlayerPrefs.HasKey("FreeContinue"));

        UnityPurchasing.pays = true;
        Purchaser.Buy100Coins();
        Purchaser.Buy300Coins();
        Purchaser.BuyMaxPlusOneLife();
        // 50 + 100 + 300 gives 450 gold; lives become max 2 plus 1, that is 3.
        Assert.Equal((450, 3), (Player.gold, Player.lifeCount));
        Purchaser.BuyNoADS();
        Assert.True(PlayerPrefs.HasKey("NoAds") && !PlayerPrefs.HasKey("FreeContinue"));
        Purchaser.BuyFreeContinue();
        Assert.True(PlayerPrefs.HasKey("FreeContinue"));

        // A fresh scene clears PlayerPrefs but not the static pays flag, so the combined product
        // alone must set both keys.
        Program.BuildScene();
        Purchaser.BuyNoAdsAndFreeContinue();
        Assert.True(PlayerPrefs.HasKey("NoAds") && PlayerPrefs.HasKey("FreeContinue"));
    }

    [Fact]
    public void RestoreOffApplesPlatformsLogsItsFail()
    {
        // Off Apple platforms, restoring only logs this failure.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Purchaser.RestorePurchases();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Log);
    }
}
