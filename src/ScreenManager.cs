/*
 * Holds the scene's screens and popups for other scripts to reach through the static Instance,
 * which Awake sets; it switches no screen itself.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance;

    public GameScreen gameScreen;
    public BaseScreen pauseScreen;
    public ContinueScreen continueScreen;
    public ShopScreen shopScreen;
    public BossDefeatedScreen bossDefeatedScreen;
    public GameObject blockScreen;
    public GameObject noInternetConnectionPopup;

    private void Awake()
    {
        Instance = this;
    }
}
