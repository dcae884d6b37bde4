using UnityEngine;

namespace HotFix.Insects
{
    // Test data: a hot-fix entry that shows what reached it as objects ("HotFix", then one child per chosen type).
    public class InitComponent_Insects
    {
        public void Init()
        {
            new GameObject("HotFix");
        }

        public static void OnGameCheck(int typeid)
        {
            new GameObject(typeid.ToString()).transform.SetParent(GameObject.Find("HotFix").transform);
        }
    }
}
