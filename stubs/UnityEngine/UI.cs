// Stand-in for the game engine's UI (UnityEngine.UI), not the engine itself: the parts only keep
// their state; the host calls a button's click handler.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }
}
