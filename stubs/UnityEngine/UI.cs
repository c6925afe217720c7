// Stand-in for the engine's UI components: they keep what the app sets on them; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;

        // The colours a selectable has when the scene sets none.
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white }; } }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public FontStyle fontStyle = FontStyle.Bold;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField]
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Max(0f, Math.Min(1f, value)); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }
}
