// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (not the real engine; there is no renderer, so no layout pass).
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
