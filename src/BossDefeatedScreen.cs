/*
 * Runs the screen shown after a boss is beaten. It copies level, progress and score from the game
 * screen and shows gold and lives, animates a slider toward the fortune-wheel threshold, and sells
 * health refills for gold or for a rewarded video. Show counts visits and, each time the counter
 * reaches killedBossForAdvertisement, tries to play a rewarded ad on its own. Ads go through
 * ShowRewardedAd, and HandleShowResult runs any reward queued in onAdsShowingComplete, clears it,
 * lowers the block screen and sets the game screen's showPauseScreen flag back to true. Next
 * either opens the fortune wheel and resets the boss count, or stops the game and returns to the
 * map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using UnityEngine.Advertisements;
using System;

public class BossDefeatedScreen : BaseScreen
{
    /// <summary>
    /// Количество убитых боссов для открытия колеса фортуны
    /// </summary>
    public int killedBossForFortuneWheel;

    /// <summary>
    /// Количество убитых боссов для открытия рекламы
    /// </summary>
    public int killedBossForAdvertisement;

    /// <summary>
    /// Счетчик убитых боссов, когда после увеличения счетчика >= killedbossForAdvertisement, показываем рекламу и обнуляем счетчик
    /// </summary>
    public int killedBossesCounter_Advertisement;
    /// <summary>
    /// Seconds the boss slider takes to move to its new fill in UpdateBossKilledProgress.
    /// </summary>
    public float timeForUpdateSlider;
    /// <summary>
    /// Gold cost of filling lives up to GameManager.maxHealthCount; Show writes it into
    /// maxHealthPriceText.
    /// </summary>
    public int priceForMaxHealth;
    /// <summary>
    /// Gold cost of filling lives to one above maxHealthCount.
    /// </summary>
    public int priceForMaxHealthAndOneMore;

    public Image bossKilledSlider;
    public Button maxHeathAndOneMoreButtonsByVideo;
    public Button maxHeathAndOneMoreButtonsByGold;

    public Button maxHealthButton;

    /// <summary>
    /// Life icons; UpdateUI colours the first lifeCount of them red and makes the rest fully
    /// transparent.
    /// </summary>
    public Image[] lifes;

    public Text maxHealthPriceText;
    public Text maxHeathAndOneMorePriceText;
    public Text goldText;

    public Image progressBar;
    public Text scoreText;

    /// <summary>
    /// Close to boss text,  нужен для правильного отображения текста под разными разрешениями
    /// </summary>
    public Text levelText;
    /// <summary>
    /// Reward queued by MaxHealthByVideo; HandleShowResult invokes it with the life count 3 only
    /// when the ad finishes, and discards it on a skip or failure.
    /// </summary>
    private Action<int> onAdsShowingComplete;
    private System.Action onAdsShowingFinished;
    private System.Action onAdsShowingFailed;


    private void Start()
    {
        // Re-runs UpdateUI when localized text loads, because levelText is copied from the game
        // screen and would otherwise keep the text from before loading.
        levelText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
        UpdateUI();
    }

    public override void Show()
    {
        // Counted before the threshold check, so with killedBossForAdvertisement = 3 the ad is
        // attempted on the third Show and the counter then starts again from 0.
        killedBossesCounter_Advertisement++;

        base.Show();
        maxHealthPriceText.text = priceForMaxHealth.ToString();
        maxHeathAndOneMorePriceText.text = priceForMaxHealthAndOneMore.ToString();
        UpdateUI();
        StartCoroutine(UpdateBossKilledProgress());

        // The counter is reset even when there is no connection or no ad is ready, so a missed ad
        // waits for the next full cycle instead of retrying on the next Show.
        if (killedBossesCounter_Advertisement >= killedBossForAdvertisement)

        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    // Turns off the game screen's pause popup and raises the block screen before
                    // the ad; HandleShowResult reverses both on any result.
                    ScreenManager.Instance.gameScreen.showPauseScreen = false;
                    ScreenManager.Instance.blockScreen.SetActive(true);
                    ShowRewardedAd();
                }
            }
            killedBossesCounter_Advertisement = 0;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void UpdateUI()
    {
        progressBar.fillAmount = ScreenManager.Instance.gameScreen.progressBar.fillAmount;

        levelText.text = ScreenManager.Instance.gameScreen.levelText.text;
        scoreText.text = ScreenManager.Instance.gameScreen.score.text;
        // The max-health button needs room below maxHealthCount plus enough gold; with
        // maxHealthCount 3 and 3 lives it is disabled, while the max-plus-one buttons stay usable
        // until lives reach 4. The video button ignores gold.
        maxHealthButton.interactable = GameManager.Instance.player.lifeCount < GameManager.Instance.maxHealthCount && GameManager.Instance.player.gold >= priceForMaxHealth;
        maxHeathAndOneMoreButtonsByGold.interactable = GameManager.Instance.player.lifeCount < GameManager.Instance.maxHealthCount + 1 && GameManager.Instance.player.gold >= priceForMaxHealthAndOneMore;
        maxHeathAndOneMoreButtonsByVideo.interactable = GameManager.Instance.player.lifeCount < GameManager.Instance.maxHealthCount + 1;    
        goldText.text = GameManager.Instance.player.gold.ToString();

        for (int i = 0; i < lifes.Length; i++) {         
            if (i < GameManager.Instance.player.lifeCount)
                lifes[i].color = Color.red;
            else 
                lifes[i].color = new Color(0,0,0,0);
        }
    }

    /// <summary>
    /// Moves the slider from its current fill to killedBosses / killedBossForFortuneWheel over
    /// timeForUpdateSlider seconds, one step per frame; 2 of 5 bosses gives a target of 0.4.
    /// </summary>
    private IEnumerator UpdateBossKilledProgress()
    {
        float elapsedTime = 0f;
        float startingPos = bossKilledSlider.fillAmount;

        while (elapsedTime < timeForUpdateSlider)
        {
            bossKilledSlider.fillAmount = Mathf.Lerp(startingPos, ((float)GameManager.Instance.killedBosses / killedBossForFortuneWheel), elapsedTime / timeForUpdateSlider);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    public void Next()
    {
        // Reaching the threshold opens the fortune wheel over the game screen and restarts the
        // boss count at 0; otherwise the run stops, the score is zeroed and the map is shown.
        if (GameManager.Instance.killedBosses >= killedBossForFortuneWheel)
        {
            ScreenManager.Instance.gameScreen.Show();
            GameManager.Instance.ShowFortuneWheel();
            GameManager.Instance.killedBosses = 0;
        }
        else
        {
            GameManager.Instance.StopGameProcess();
            GameManager.Instance.player.score = 0;
            GameManager.Instance.map.ShowMap();
        }
        Hide();
    }

    public void MaxHealthByGold()
    {
        // Gold is checked and taken here; IncreaseHealth then only ever raises lifeCount.
        if (GameManager.Instance.player.gold >= priceForMaxHealth)
        {
            GameManager.Instance.player.gold -= priceForMaxHealth;
            IncreaseHealth(GameManager.Instance.maxHealthCount);
        }
        else
        {
            Debug.Log("Not enough count of gold!");
        }
    }

    public void MaxAndOneMoreHealthByGold()
    {
        if (GameManager.Instance.player.gold >= priceForMaxHealthAndOneMore)
        {
            GameManager.Instance.player.gold -= priceForMaxHealthAndOneMore;
            IncreaseHealth(GameManager.Instance.maxHealthCount + 1);
        }
        else
        {
            Debug.Log("Not enough count of gold!");
        }
    }
    private void IncreaseHealth(int lifeCount)
    {
        // Only raises lives: with 1 life and a target of 3, lifeCount becomes 3; with 4 lives and
        // a target of 3 it stays 4.
        if (GameManager.Instance.player.lifeCount < lifeCount)
        {
            GameManager.Instance.player.lifeCount = lifeCount;
        }

        // The game screen is refreshed first, then this screen, so both show the new lives and
        // gold.
        ScreenManager.Instance.gameScreen.UpdateUI();
        UpdateUI();
    }
    private void MaxAndOneMoreHealth()
    {
        GameManager.Instance.player.lifeCount = 3;
    }

    public void MaxHealthByVideo()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("No Internet Connection!");
            ScreenManager.Instance.noInternetConnectionPopup.SetActive(true);
        }
        else
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                // Queues IncreaseHealth as the reward, which HandleShowResult calls with 3 after a
                // finished ad. If the ad is not ready, nothing is queued or shown.
                onAdsShowingComplete += IncreaseHealth;
                ShowRewardedAd();
            }
        }

    }

    public void ShowPauseScreen() {
        
        SettingsManager.Instance.PlayButtonSound();
        ScreenManager.Instance.pauseScreen.Show();
    }
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Cleared while the ad plays; every branch of HandleShowResult sets it back to true.
            ScreenManager.Instance.gameScreen.showPauseScreen = false;

            // The result arrives later through HandleShowResult.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
          
            case ShowResult.Finished:
                // A finished ad also hides the continue screen and lifts the block screen raised
                // by Show.
                ScreenManager.Instance.continueScreen.Hide();
                ScreenManager.Instance.blockScreen.SetActive(false);

                if (onAdsShowingComplete != null)
                {
                    // The reward is invoked once and then cleared, so a later ad started from Show
                    // does not grant it again.
                    onAdsShowingComplete(3);
                    onAdsShowingComplete = null;
                }

                if (onAdsShowingFinished != null)
                {
                    onAdsShowingFinished();
                    onAdsShowingFinished = null;
                }
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Skipped:
                // A skip discards any queued reward without granting it.
                Debug.Log("The ad was skipped before reaching the end.");
                ScreenManager.Instance.blockScreen.SetActive(false);
                onAdsShowingComplete = null;
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                ScreenManager.Instance.blockScreen.SetActive(false);
                onAdsShowingComplete = null;

                if (onAdsShowingFailed != null)
                {
                    onAdsShowingFailed();
                    onAdsShowingFailed = null;
                }
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
        }
    }
}
