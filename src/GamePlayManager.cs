/*
 * Keeps play state that other scripts reach through the static Instance set in Awake.
 * RestoreHealth refills lives to GameManager's maxHealthCount, and CreateNewFood points food at a
 * fresh object.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    public static GamePlayManager Instance;

    public Player player;
    public GameObject food;
    public Animator catAnimator;
    public float progressPercent;

    private void Awake()
    {
        Instance = this;
    }

    public void RestoreHealth()
    {
        player.lifeCount = GameManager.Instance.maxHealthCount;
    }

    public void CreateNewFood()
    {
        food = new GameObject("Food");
    }
}
