/*
 * Grants what a bought product gives: coins and lives go onto GameManager's player, while free
 * continue and no ads become PlayerPrefs flags set to 1. Each grant then redraws the game screen
 * so new gold and lives show. Max plus one sets lives rather than adding: with maxHealthCount 2
 * the player ends with 3 whatever they had.
 */
using UnityEngine;

/// <summary>
/// What a paid product gives, called by Purchaser.ProcessPurchase
/// </summary>
public class ShopScreen : BaseScreen
{
    public void OnBuying100Coins()
    {
        GameManager.Instance.player.gold += 100;
        ScreenManager.Instance.gameScreen.UpdateUI();
    }

    public void OnBuying300Coins()
    {
        GameManager.Instance.player.gold += 300;
        ScreenManager.Instance.gameScreen.UpdateUI();
    }

    public void OnMaxPlusOne()
    {
        GameManager.Instance.player.lifeCount = GameManager.Instance.maxHealthCount + 1;
        ScreenManager.Instance.gameScreen.UpdateUI();
    }

    public void OnBuyingFreeContinue()
    {
        PlayerPrefs.SetInt("FreeContinue", 1);
        ScreenManager.Instance.gameScreen.UpdateUI();
    }

    public void OnBuyingNoAds()
    {
        PlayerPrefs.SetInt("NoAds", 1);
        ScreenManager.Instance.gameScreen.UpdateUI();
    }

    public void OnBuyingNoAdsAndFreeContinue()
    {
        // OnBuyingFreeContinue then sets the other flag and does the redraw for both.
        PlayerPrefs.SetInt("NoAds", 1);
        OnBuyingFreeContinue();
    }
}
