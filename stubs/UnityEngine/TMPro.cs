// Stand-in for the Unity engine: TextMesh Pro text components (text and looks only, nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Center = 514 }

    public abstract class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
    }

    public class TextMeshPro : TMP_Text { }
}
