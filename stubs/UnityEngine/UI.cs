// Stand-in for the engine's UI module (UnityEngine.UI) and its Sprite: plain data, nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        public Transform rectTransform => transform;
    }
}
