// Stand-in for Unity's UnityEngine.SceneManagement (not the real engine): a scene holds the layout Resources/Scenes/<name> if there is
// one, else nothing; a load drops the roots not kept.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main" };
        static readonly List<(string, AsyncOperation)> loads = new List<(string, AsyncOperation)>();

        public static Scene GetActiveScene() => active;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            loads.Add((sceneName, op));
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (var (sceneName, op) in loads.ToArray())
            {
                loads.RemoveAt(0);
                foreach (var root in World.Roots) if (!root.keep) World.Destroy(root, true);
                active = new Scene { name = sceneName };
                var content = Resources.Load<GameObject>("Scenes/" + sceneName);
                if (content != null) Object.Instantiate(content).name = content.name;
                op.isDone = true;
            }
        }
        internal static void Reset() { loads.Clear(); active = new Scene { name = "Main" }; }
    }
}
