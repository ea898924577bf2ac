// Stand-in for the Unity engine: UnityEngine.UI components and Canvas. Renders nothing; runs scripts frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        const float CharWidth = 8f;
        const float LineHeight = 16f;

        [SerializeField]
        private string m_Text = "";
        [NonSerialized]
        private List<UnityAction> dirtyLayoutCallbacks = new List<UnityAction>();

        public string text
        {
            get { return this.m_Text; }
            set
            {
                if (value == this.m_Text)
                {
                    return;
                }
                this.m_Text = value;
                foreach (UnityAction callback in this.dirtyLayoutCallbacks.ToArray())
                {
                    callback();
                }
            }
        }

        /// <summary>
        /// Sizes come from fixed metrics: 8 per character of the longest line and 16 per line. Two
        /// lines "ab" and "cde" give 24 wide by 32 high. Unity instead measures the text with its
        /// font.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in this.m_Text.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * CharWidth;
            }
        }

        public float preferredHeight
        {
            get { return this.m_Text.Split('\n').Length * LineHeight; }
        }

        public void RegisterDirtyLayoutCallback(UnityAction action)
        {
            this.dirtyLayoutCallbacks.Add(action);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1f;
        public float preferredHeight = -1f;
    }
}
