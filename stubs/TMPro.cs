// Stand-in for TextMesh Pro (TMPro): a text keeps its string and draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
