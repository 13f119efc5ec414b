/*
 * Draws the game HUD. UpdateUI runs at Start and again whenever a script changes the player, and
 * it copies score, progress and lives from GameManager.Instance and GamePlayManager.Instance, so
 * both must have awoken first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : BaseScreen
{
    public bool showPauseScreen = true;
    public Image progressBar;
    public Text levelText;
    public Text score;
    public Image[] lifes;

    private void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        score.text = GameManager.Instance.player.score.ToString();
        progressBar.fillAmount = GamePlayManager.Instance.progressPercent;

        for (int i = 0; i < lifes.Length; i++)
        {
            // With lifeCount 1 and three hearts, the first is red and the other two are
            // transparent; a lifeCount above the number of hearts just makes all of them red.
            if (i < GameManager.Instance.player.lifeCount)
                lifes[i].color = Color.red;
            else
                lifes[i].color = new Color(0, 0, 0, 0);
        }
    }
}
