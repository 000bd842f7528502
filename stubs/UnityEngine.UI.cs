// Stand-in for Unity's UI (UnityEngine.UI): images and texts keep what the code sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>No rect is kept here, so there is nothing to size.</summary>
        public void SetNativeSize() { }
    }

    public class Text : Component
    {
        public string text;
    }
}
