using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public Player player;
    public int maxHealthCount;

    /// <summary>
    /// Bosses killed since the fortune wheel was last shown
    /// </summary>
    public int killedBosses;
    public Map map;
    public BaseScreen fortuneWheelScreen;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowFortuneWheel()
    {
        fortuneWheelScreen.Show();
    }

    public void StopGameProcess()
    {
        ScreenManager.Instance.gameScreen.Hide();
    }

    public void GameOver()
    {
        ScreenManager.Instance.continueScreen.Hide();
        StopGameProcess();
        player.score = 0;
        map.ShowMap();
    }

    /// <summary>
    /// Called by the boss fight when the boss dies
    /// </summary>
    public void BossDefeated()
    {
        killedBosses++;
        ScreenManager.Instance.bossDefeatedScreen.Show();
    }
}
