// Stand-in for the engine's UI (UnityEngine.UI): the fields that the game's scripts read and set.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
        public Color color;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component { }
}
