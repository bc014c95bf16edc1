// Stand-in for Unity's UI (UnityEngine.UI): an image keeps whether it is shown and draws nothing.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public bool enabled = true;
    }
}
