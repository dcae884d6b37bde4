// Stand-in for Unity's UnityEngine.UI.ScrollRect (not the real engine; nothing scrolls without a renderer).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour { }
}
