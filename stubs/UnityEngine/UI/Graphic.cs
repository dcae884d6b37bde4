// Stand-in for Unity's UnityEngine.UI Graphic, Text and Image (not the real engine; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        public Color color = Color.white;
        Material m_Material;

        // As in Unity, a graphic without its own material reports the shared default UI material.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : s_DefaultMaterial ?? (s_DefaultMaterial = DefaultMaterial()); }
            set { m_Material = value; }
        }

        static Material DefaultMaterial() { return new Material("Default UI Material"); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }
}
