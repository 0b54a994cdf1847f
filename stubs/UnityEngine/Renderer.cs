// Stand-in of the Unity engine's Renderer and Collider components: state only, nothing is drawn or hit.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] internal Material m_Material;
        [SerializeField] internal int m_SortingOrder;
        [SerializeField] internal string m_SortingLayerName = "Default";

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public Material sharedMaterial { get => material; set => m_Material = value; }

        public Material material
        {
            // Unity's material gives the renderer its own copy of the shared material; here
            // material and sharedMaterial are the same object.
            get => m_Material != null ? m_Material : m_Material = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            set => m_Material = value;
        }
    }

    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] internal bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }
}
