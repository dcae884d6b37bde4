// Stand-in for Unity's 2D physics queries (not the real engine): there are no colliders, so a ray hits nothing.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; private set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default;
    }
}
