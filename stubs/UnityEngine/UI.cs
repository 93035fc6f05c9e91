// Stand-in for Unity's UI components (UnityEngine.UI): they hold what they would show; the host
// reads them and clicks buttons.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution;
    }
}
