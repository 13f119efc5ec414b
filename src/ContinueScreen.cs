/*
 * Runs the continue-after-losing screen. Show starts a countdown that drains a ring from full to
 * empty and ends the game through GameManager.GameOver unless the player continues first. The
 * player can continue by spending priceForContinue gold, by watching a rewarded ad, or with no ad
 * once the FreeContinue PlayerPrefs key exists. The countdown Coroutine handle is shared state:
 * Hide and ShowRewardedAd stop it, and a skipped or failed ad restarts it from full. Every
 * continue path sets lives, refreshes the game screen, hides this screen and creates food if none
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using NodeCanvas.Framework;
using System;

public class ContinueScreen : BaseScreen {

    /// <summary>
    /// Length of the countdown in seconds.
    /// </summary>
    public float countdownTime;
    public int priceForContinue;

    [SerializeField] private Image countdownImage;
    [SerializeField] private Image countdownImageShadow;
    [SerializeField] private Text spendGoldButtonText;
    [SerializeField] private Text levelSliderText;
    [SerializeField] private Text goldText;
    [SerializeField] private Image levelSliderImage;

    [SerializeField] private Animator videoButtonAnimator;
    [SerializeField] private Animator cryingCatAnimator;

    [SerializeField] private Button maxHealthButton;

    [SerializeField] private AudioSource coundownSound;

    private Action onAdsShowingComplete;
    private Action onAdsShowingFailed;

    /// <summary>
    /// Handle of the running Countdown, kept so Hide and ShowRewardedAd can stop this exact
    /// coroutine.
    /// </summary>
    private Coroutine countdown;

    void Start () {
        // The price label is written only here, so changing priceForContinue at runtime leaves the
        // label unchanged.
        spendGoldButtonText.text = $"{priceForContinue}";
        // Refreshes when localized text loads, because levelSliderText copies the game screen's
        // level text.
        levelSliderText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
        UpdateUI();

    }

    private IEnumerator Countdown()
    {
        if (SettingsManager.Instance.isSoundTurnedOn)
        {
            coundownSound.Play();
        }
        float elapsedTime = 0f;

        while (elapsedTime <= countdownTime)
        {
            // Equals 1 - elapsed/countdownTime, so the ring drains; with countdownTime 5 and 2
            // seconds elapsed, the fill is 0.6.
            countdownImage.fillAmount = (elapsedTime / countdownTime)*-1+1;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Reached only if nothing stopped the coroutine first, meaning the player did not continue
        // in time.
        coundownSound.Stop();
        GameManager.Instance.GameOver();
    }
    public void OnWatchingVideo()
    {
        if (PlayerPrefs.HasKey("FreeContinue") == false) //смотрим конечно рекламу если не куплен Фрикоинтуе
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.LogError("No Internet Connection!");
                // Lowers the crying cat's sorting order before the no-connection popup opens; the
                // countdown keeps running in the meantime.
                cryingCatAnimator.GetComponent<MeshRenderer>().sortingOrder = -1;
                ScreenManager.Instance.noInternetConnectionPopup.SetActive(true);
            }
            else
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    ScreenManager.Instance.gameScreen.showPauseScreen = true;
                    ShowRewardedAd();
                }
            }
        }
        else //если куплен continue обходимся без рекламы
      {
            ContinueByFreeContinue();
        }
            

    }

    private void ContinueByFreeContinue() {
        // A free continue sets exactly one life, unlike ContinueToPlay, which calls RestoreHealth.
        GamePlayManager.Instance.player.lifeCount = 1;
        ScreenManager.Instance.gameScreen.UpdateUI();
        Hide();
        // Food is created only when none exists, so continuing does not spawn a second one.
        if (GamePlayManager.Instance.food == null)
        {
            GamePlayManager.Instance.CreateNewFood();
        }
    }

    /// <summary>
    /// Кнопка в паузе когда покупаем continue за gold
    /// </summary>
    public void OnBuyContinueByGold()
{
    SpendGold();     
}

    public void SpendGold()
    {
        // Without enough gold nothing is spent and the countdown keeps running.
        if (GameManager.Instance.player.gold >= priceForContinue)
        {
            GameManager.Instance.player.gold -= priceForContinue;
            ContinueToPlay();
        }
        else
        {
            Debug.Log("Not enough count of gold!");
        }
    }

    public void ContinueToPlay() {
        GamePlayManager.Instance.RestoreHealth();
       
        ScreenManager.Instance.gameScreen.UpdateUI();
        Hide();
        if (GamePlayManager.Instance.food == null)
        {
            GamePlayManager.Instance.CreateNewFood();
        }
    }

    public override void Show()
    {
        base.Show();
        GamePlayManager.Instance.catAnimator.Play("Idle2");
        cryingCatAnimator.Play("IdleToCry");
        videoButtonAnimator.Play("PulsingAnimation");
        UpdateUI();
        countdown = StartCoroutine(Countdown());
    }

    public void UpdateUI()
    {
        levelSliderImage.fillAmount = GamePlayManager.Instance.progressPercent;
        levelSliderText.text = ScreenManager.Instance.gameScreen.levelText.text;
        goldText.text = GameManager.Instance.player.gold.ToString();
        // The gold button is enabled only when gold covers priceForContinue.
        maxHealthButton.interactable = GameManager.Instance.player.gold >= priceForContinue;
    }

    public override void Hide()
    {
        // Stops the countdown and its sound so that hiding the screen does not lead to GameOver.
        if (countdown != null)
        {
            StopCoroutine(countdown);
            coundownSound.Stop();
        }
        base.Hide();

        cryingCatAnimator.Play("Idle2");
        videoButtonAnimator.gameObject.transform.localScale = new Vector3(1, 1, 1);
        videoButtonAnimator.Play("Idle");         
        // Resets the visuals so the next Show starts from a clean state.
        countdownImage.fillAmount = 0f;
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ScreenManager.Instance.gameScreen.showPauseScreen = false;
            // The countdown is paused for the ad so that time spent watching cannot end the game.
            StopCoroutine(countdown);
            coundownSound.Stop();
            // Queues ContinueToPlay as the reward, which HandleShowResult runs only if the ad
            // finishes.
            onAdsShowingComplete += ContinueToPlay;
            videoButtonAnimator.gameObject.transform.localScale = new Vector3(1, 1, 1);
            videoButtonAnimator.Play("Idle");

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Hides this screen, then runs the queued ContinueToPlay once and clears it.
                ScreenManager.Instance.continueScreen.Hide();
                if (onAdsShowingComplete != null)
                {
                    onAdsShowingComplete();
                    onAdsShowingComplete = null;
                }
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                onAdsShowingComplete = null;
                // A skipped ad gives no continue and restarts the countdown from full.
                countdown = StartCoroutine(Countdown());
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                onAdsShowingComplete = null;
                // Handled like a skip: no reward and the countdown restarts, then any failure
                // callback runs once.
                countdown = StartCoroutine(Countdown());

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
