// Stand-in for UnityEngine.UI: Button, Image and Text, with the members the scripts call.
using System;
using UnityEngine;

namespace UnityEngine.UI;

public class Button : Component
{
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
    public bool interactable = true;

    // A copy gets listeners of its own
    internal override Component Clone()
    {
        Button copy = (Button)base.Clone();
        copy.onClick = new ButtonClickedEvent();
        return copy;
    }

    public class ButtonClickedEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

public class Image : Component
{
    public Color color = new Color(1f, 1f, 1f);
}

public class Text : Component
{
    public string text;
    public Color color = new Color(0f, 0f, 0f);
}
