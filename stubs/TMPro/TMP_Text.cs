// Stand-in for TextMesh Pro (TMPro): a UI text with its colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color;
    }
}
