// The start: builds the game's scene in code as the inspector would, does the engine's part through the
// engine stand-in, and takes clicks typed on stdin, printing the screen as text after each line.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length of one simulated frame, 1/60 s; 'wait' turns seconds into a count of frames of this
    /// length, and the tests step by it too.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Includes non-public fields so that Add can fill them and Field and PrintScreen can read
    /// them.
    /// </summary>
    const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Maps each name given to Add to its component, so the first word of a typed line finds its
    /// target; a repeated name replaces the earlier entry.
    /// </summary>
    static readonly Dictionary<string, MonoBehaviour> named = new Dictionary<string, MonoBehaviour>();
    /// <summary>
    /// Order matters: the first entry is the one screen BuildScene leaves visible, and PrintScreen
    /// lists active screens in this order.
    /// </summary>
    static readonly List<GameObject> screens = new List<GameObject>();

    public static void Main()
    {
        // Awake has already run inside BuildScene as each component was added; this first frame
        // runs every Start, such as GameScreen drawing its HUD, before the first print.
        BuildScene();
        Engine.Frame(Step);
        PrintScreen();
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // For 'wait 0.5', 0.5 / (1/60) rounds to 30 frames. The invariant culture makes '0.5'
            // parse the same on any machine, and a negative or tiny wait runs no frame.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
                    Engine.Frame(Step);
            }
            else if (words.Length != 2 || !named.TryGetValue(words[0], out MonoBehaviour component))
            {
                // An empty line has no words, so the name shown is empty.
                Console.WriteLine($"No object named '{words.FirstOrDefault()}': type '<object> <Method>' or 'wait <seconds>'");
            }
            else if (component.GetType().GetMethod(words[1], Type.EmptyTypes) is MethodInfo method)
            {
                // Only a public method with no parameters is found, matched by exact case; any
                // other method name gets the message below.
                method.Invoke(component, null);
                // One frame after the call lets anything queued for the next frame, such as an
                // ad's answer, and the Start of newly shown objects run before the screen is
                // printed.
                Engine.Frame(Step);
            }
            else
            {
                Console.WriteLine($"{words[0]} has no method '{words[1]}'");
            }
            PrintScreen();
        }
    }

    /// <summary>The scene: the game screen shows, the other screens and popups are hidden.</summary>
    public static void BuildScene()
    {
        // Resetting the engine and both lists first lets the tests call BuildScene again for a
        // fresh scene, saved prefs included.
        Engine.Reset();
        named.Clear();
        screens.Clear();

        // Each Add runs Awake at once, so the static Instance fields are set in this order.
        // GameManager and GamePlayManager must exist before the first frame, when GameScreen's
        // Start reads them.
        var player = Add<Player>("Player");
        player.lifeCount = 1;
        player.gold = 50;
        player.score = 120;

        Add<SettingsManager>("SettingsManager").isSoundTurnedOn = true;

        var gameScreen = Add<GameScreen>("GameScreen");
        gameScreen.levelText.text = "Level 3";
        // Three heart images; with lifeCount 1 the HUD colours the first red and clears the other
        // two.
        gameScreen.lifes = Lifes(gameScreen);

        var gameManager = Add<GameManager>("GameManager");
        gameManager.player = player;
        gameManager.maxHealthCount = 2;
        gameManager.map = Add<Map>("Map");
        gameManager.fortuneWheelScreen = Add<BaseScreen>("FortuneWheelScreen");

        var gamePlayManager = Add<GamePlayManager>("GamePlayManager");
        gamePlayManager.player = player;
        gamePlayManager.progressPercent = 0.4f;

        var bossDefeatedScreen = Add<BossDefeatedScreen>("BossDefeatedScreen");
        bossDefeatedScreen.killedBossForFortuneWheel = 3;
        bossDefeatedScreen.killedBossForAdvertisement = 2;
        bossDefeatedScreen.timeForUpdateSlider = 1;
        bossDefeatedScreen.priceForMaxHealth = 30;
        bossDefeatedScreen.priceForMaxHealthAndOneMore = 40;
        bossDefeatedScreen.lifes = Lifes(bossDefeatedScreen);
        // Adds a LocalizedText with the key close_to_boss, whose Start replaces this text from
        // Resources/strings on the first frame.
        Localize(bossDefeatedScreen.levelText);

        var continueScreen = Add<ContinueScreen>("ContinueScreen");
        continueScreen.countdownTime = 5;
        continueScreen.priceForContinue = 30;
        // The field is looked up by name through reflection; if it is renamed in ContinueScreen,
        // GetField gives null and this line throws.
        Localize((Text)Field(continueScreen, "levelSliderText"));
        ((Animator)Field(continueScreen, "cryingCatAnimator")).gameObject.AddComponent<MeshRenderer>();

        var screenManager = Add<ScreenManager>("ScreenManager");
        screenManager.gameScreen = gameScreen;
        screenManager.pauseScreen = Add<BaseScreen>("PauseScreen");
        screenManager.continueScreen = continueScreen;
        screenManager.shopScreen = Add<ShopScreen>("ShopScreen");
        screenManager.bossDefeatedScreen = bossDefeatedScreen;
        screenManager.blockScreen = new GameObject("BlockScreen");
        screenManager.noInternetConnectionPopup = new GameObject("NoInternetConnectionPopup");

        Add<Purchaser>("Purchaser");

        // The game screen must come first, because every later entry is hidden below.
        screens.AddRange(new[] { gameScreen.gameObject, screenManager.pauseScreen.gameObject, screenManager.shopScreen.gameObject,
            continueScreen.gameObject, bossDefeatedScreen.gameObject, gameManager.fortuneWheelScreen.gameObject, gameManager.map.gameObject,
            screenManager.blockScreen, screenManager.noInternetConnectionPopup });
        // Hiding an object also hides its children, since activeInHierarchy follows the parent
        // chain.
        foreach (GameObject hidden in screens.Skip(1))
            hidden.SetActive(false);
    }

    /// <summary>
    /// Puts the component on a new object of that name; each of its UI, sound and animator fields gets a
    /// child object of its own, named after the field.
    /// </summary>
    static T Add<T>(string name) where T : MonoBehaviour
    {
        // The new object is active, so AddComponent runs Awake here, before the loop below fills
        // the fields; an Awake that used those children would find them null.
        var component = new GameObject(name).AddComponent<T>();
        named[name] = component;
        foreach (FieldInfo field in typeof(T).GetFields(AnyField))
        {
            // Only fields typed as an engine component, from a namespace starting with UnityEngine
            // (Text, Image, Button, AudioSource, Animator), get a child such as
            // 'GameScreen.levelText'. Fields of game types, and arrays like lifes, are left for
            // BuildScene.
            if (field.FieldType.IsSubclassOf(typeof(Component)) && field.FieldType.Namespace?.StartsWith("UnityEngine") == true)
                field.SetValue(component, Child(component, $"{name}.{field.Name}").AddComponent(field.FieldType));
        }
        return component;
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Names the hearts after the screen, 'GameScreen.life1' to 'GameScreen.life3'.
    /// </summary>
    static Image[] Lifes(Component screen) => Enumerable.Range(1, 3).Select(i => Child(screen, $"{screen.name}.life{i}").AddComponent<Image>()).ToArray();

    static void Localize(Text text) => text.gameObject.AddComponent<LocalizedText>().key = "close_to_boss";

    /// <summary>
    /// Throws if the field does not exist, since GetField then gives null.
    /// </summary>
    static object Field(object target, string name) => target.GetType().GetField(name, AnyField).GetValue(target);

    static void PrintScreen()
    {
        Console.WriteLine("== active: " + string.Join(", ", screens.Where(s => s.activeSelf).Select(s => s.name)));
        // Plain objects such as BlockScreen and the Map carry no BaseScreen and are skipped.
        foreach (BaseScreen screen in screens.Where(s => s.activeSelf).Select(s => s.GetComponent<BaseScreen>()).Where(s => s != null))
        {
            foreach (FieldInfo field in screen.GetType().GetFields(AnyField))
            {
                // Only Text, Image, Image[] and Button fields are printed. For the start scene,
                // the game screen shows score '120', progressBar fill 0.4 and lifes 'red clear
                // clear'; a heart that is neither red nor transparent prints its colour values.
                string shown = field.GetValue(screen) switch
                {
                    Text text => $"'{text.text}'",
                    Image image => $"fill {image.fillAmount:0.##}",
                    Image[] images => string.Join(" ", images.Select(i => i.color == Color.red ? "red" : i.color.a == 0 ? "clear" : i.color.ToString())),
                    Button button => button.interactable ? "interactable" : "not interactable",
                    _ => null
                };
                if (shown != null)
                    Console.WriteLine($"   {screen.name}.{field.Name}: {shown}");
            }
        }
    }
}
