/*
 * Checks ContinueScreen in the example scene: the 5-second countdown ending in game over,
 * continuing for a video or for free after that purchase, and continuing for 30 gold.
 */
using UnityEngine;
using Xunit;

public class ContinueScreenTests : SceneTest
{
    ContinueScreen Screen => Screens.continueScreen;

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CountdownEndsInGameOverWithItsSoundWhenSoundIsOn(bool sound)
    {
        SettingsManager.Instance.isSoundTurnedOn = sound;
        Screen.Show();
        // The countdown sound starts on Show only while sound is on.
        Assert.Equal(sound, Field<AudioSource>(Screen, "coundownSound").isPlaying);
        // With countdownTime 5, the screen is still up after 4.9 s.
        Wait(4.9f);
        Assert.True(Screen.gameObject.activeSelf);

        // By 5.1 s the game is over: the screen is hidden, the map shows and the sound has
        // stopped.
        Wait(0.2f);
        Assert.False(Screen.gameObject.activeSelf);
        Assert.True(GameManager.Instance.map.gameObject.activeSelf);
        Assert.False(Field<AudioSource>(Screen, "coundownSound").isPlaying);
    }

    [Fact]
    public void ContinueForAVideoOrForFreeOnceBought()
    {
        Screen.Show();
        // Offline, the popup shows and the screen stays.
        Application.internetReachability = NetworkReachability.NotReachable;
        Screen.OnWatchingVideo();
        Assert.True(Screens.noInternetConnectionPopup.activeSelf);
        Assert.True(Screen.gameObject.activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // After the ad's frame, the screen hides, lives go to max 2 and new food is made.
        Screen.OnWatchingVideo();
        Engine.Frame(Program.Step);
        Assert.False(Screen.gameObject.activeSelf);
        Assert.Equal(2, Player.lifeCount);
        Assert.NotNull(GamePlayManager.Instance.food);
        // Waiting past the 5-second countdown brings no map, so continuing ended the countdown.
        Wait(6);
        Assert.False(GameManager.Instance.map.gameObject.activeSelf);

        // Once free continue is bought, OnWatchingVideo hides the screen with no frame and no ad,
        // and lives stay at 1.
        Screens.shopScreen.OnBuyingFreeContinue();
        Screen.Show();
        Screen.OnWatchingVideo();
        Assert.False(Screen.gameObject.activeSelf);
        Assert.Equal(1, Player.lifeCount);
    }

    [Fact]
    public void ContinueForGoldTakesItsPriceOrStays()
    {
        Screen.Show();
        // 50 − 30 leaves 20 gold, and lives become 2.
        Screen.OnBuyContinueByGold();
        Assert.Equal((20, 2), (Player.gold, Player.lifeCount));
        Assert.False(Screen.gameObject.activeSelf);

        // 20 gold is below the price of 30, so gold stays and the screen stays up.
        Screen.Show();
        Screen.OnBuyContinueByGold();
        Assert.Equal(20, Player.gold);
        Assert.True(Screen.gameObject.activeSelf);
    }
}
