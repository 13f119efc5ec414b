/*
 * Drives BossDefeatedScreen's public methods, mostly after GameManager.BossDefeated, and reads
 * screen state and the player. The expected numbers follow the example scene: 50 gold, score 120,
 * one life, max health 2, and prices 30 and 40.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BossDefeatedScreenTests : SceneTest
{
    BossDefeatedScreen Screen => Screens.bossDefeatedScreen;

    [Fact]
    public void BossDefeatedShowsTheGameAndFillsTheBossSlider()
    {
        GameManager.Instance.BossDefeated();

        Assert.True(Screen.gameObject.activeSelf);
        // Gold, score and both prices are expected as plain text.
        Assert.Equal(new[] { "50", "120", "30", "40" },
            new[] { Screen.goldText.text, Screen.scoreText.text, Screen.maxHealthPriceText.text, Screen.maxHeathAndOneMorePriceText.text });
        // One life: the first heart is red and the other two keep the transparent default colour.
        Assert.Equal(new[] { Color.red, default, default }, Screen.lifes.Select(life => life.color));
        // After one second (timeForUpdateSlider 1), the slider shows one kill out of
        // killedBossForFortuneWheel 3, that is 1/3, within 0.02.
        Wait(1);
        Assert.Equal(1f / 3, Screen.bossKilledSlider.fillAmount, 0.02f);
        Assert.Equal(Screens.gameScreen.levelText.text, Screen.levelText.text);
    }

    [Theory]
    [InlineData(ShowResult.Finished)]
    [InlineData(ShowResult.Failed)]
    [InlineData(ShowResult.Skipped)]
    public void EverySecondBossScreenShowsAnAdBehindTheBlockScreen(ShowResult result)
    {
        Advertisement.result = result;
        GameManager.Instance.BossDefeated();
        // killedBossForAdvertisement is 2, so the first defeat shows no ad.
        Assert.False(Screens.blockScreen.activeSelf);

        // The second defeat shows the ad, raises the block screen and resets the ad counter to 0.
        GameManager.Instance.BossDefeated();
        Assert.True(Screens.blockScreen.activeSelf);
        Assert.Equal(0, Screen.killedBossesCounter_Advertisement);
        // One frame delivers the ad's answer; whatever the result, the block screen drops and the
        // game screen's pause flag stays true.
        Engine.Frame(Program.Step);
        Assert.False(Screens.blockScreen.activeSelf);
        Assert.True(Screens.gameScreen.showPauseScreen);
    }

    [Fact]
    public void NextShowsTheFortuneWheelAfterEnoughBossesElseTheMap()
    {
        // Starting from 2, BossDefeated makes 3, reaching killedBossForFortuneWheel, so Next shows
        // the wheel and zeros the count.
        GameManager.Instance.killedBosses = 2;
        GameManager.Instance.BossDefeated();
        Screen.Next();
        Assert.True(GameManager.Instance.fortuneWheelScreen.gameObject.activeSelf);
        Assert.Equal(0, GameManager.Instance.killedBosses);
        Assert.False(Screen.gameObject.activeSelf);

        // This defeat makes 1, below 3, so Next ends the run like GameOver: the game screen is
        // hidden, the score is 0 and the map shows.
        GameManager.Instance.BossDefeated();
        Screen.Next();
        Assert.False(Screens.gameScreen.gameObject.activeSelf);
        Assert.Equal(0, Player.score);
        Assert.True(GameManager.Instance.map.gameObject.activeSelf);
        Assert.False(Screen.gameObject.activeSelf);
    }

    [Fact]
    public void HealthForGoldTakesItsPriceOrChangesNothing()
    {
        GameManager.Instance.BossDefeated();
        // 50 − 30 leaves 20 gold, and lives are set to the max of 2.
        Screen.MaxHealthByGold();
        Assert.Equal((20, 2), (Player.gold, Player.lifeCount));

        // 20 gold is below the price of 40, so nothing changes.
        Screen.MaxAndOneMoreHealthByGold();
        Assert.Equal((20, 2), (Player.gold, Player.lifeCount));

        Player.gold = 40;
        // 40 − 40 leaves 0, lives become max plus one, 3, and all game screen hearts turn red.
        Screen.MaxAndOneMoreHealthByGold();
        Assert.Equal((0, 3), (Player.gold, Player.lifeCount));
        Assert.All(Screens.gameScreen.lifes, life => Assert.Equal(Color.red, life.color));
    }

    [Fact]
    public void HealthForAVideoNeedsTheInternet()
    {
        // Offline, the popup shows and the player keeps 1 life.
        Application.internetReachability = NetworkReachability.NotReachable;
        Screen.MaxHealthByVideo();
        Engine.Frame(Program.Step);
        Assert.True(Screens.noInternetConnectionPopup.activeSelf);
        Assert.Equal(1, Player.lifeCount);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Online, the ad's answer arrives on the next frame and the test expects max plus one, 3
        // lives.
        Screen.MaxHealthByVideo();
        Engine.Frame(Program.Step);
        Assert.Equal(3, Player.lifeCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PauseShowsThePauseScreenWithTheButtonSoundWhenSoundIsOn(bool sound)
    {
        // The pause screen shows either way; only the button sound depends on the setting.
        SettingsManager.Instance.isSoundTurnedOn = sound;
        Screen.ShowPauseScreen();
        Assert.True(Screens.pauseScreen.gameObject.activeSelf);
        Assert.Equal(sound, SettingsManager.Instance.buttonSound.isPlaying);
    }
}
