// A stand-in for the Unity engine's UI: components that keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>
        /// Unlike Unity's Slider, setting the value raises no onValueChanged, and the range is
        /// fixed at 0 to 1.
        /// </summary>
        public float value { get { return current; } set { current = Math.Clamp(value, 0f, 1f); } }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }
    }
}
