// Stand-in for TextMesh Pro (TMPro): a world-space text holder. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public sealed class TextMeshPro : Component
    {
        public string text = "";
    }
}
