// Stand-in for Unity's UI (UnityEngine.UI): Text and Image as plain behaviours, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
