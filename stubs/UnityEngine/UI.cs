// Stand-in for the Unity engine's UI (UnityEngine.UI). Nothing is drawn: each element keeps the
// state the scripts set, and the host program prints the texts that change.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class HorizontalLayoutGroup : Behaviour { }
}
