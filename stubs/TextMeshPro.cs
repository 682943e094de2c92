// Stand-in for TextMeshPro (TMPro): a text with its font materials, size and colour. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = string.Empty;
        public Material fontMaterial;
        public Material fontSharedMaterial;
        public float fontSize = 36f;
        public Color color = Color.white;
    }
}
