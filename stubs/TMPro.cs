/*
 * Stand-in for TextMesh Pro, not the package: the text members that src/ calls. No rendering.
 */
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshPro : TMP_Text { }
}
