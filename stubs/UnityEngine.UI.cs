// Stand-in of the engine's UI components: the fields the plug-in sets, kept for the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public Font font;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public class Image : Graphic { }

    /// <summary>
    /// Unlike Unity's Button, this stub handles no pointer events; onClick runs only when something
    /// calls Invoke.
    /// </summary>
    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            internal List<Action> listeners = new List<Action>();
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Object Clone(Transform parent)
        {
            Button copy = (Button)base.Clone(parent);
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
        public float minValue;
        public float maxValue = 1;
    }
}
