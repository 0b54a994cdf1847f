// Stand-in of the Unity engine's Canvas: sorting state; a root canvas takes the screen's size.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] internal bool m_OverrideSorting;
        [SerializeField] internal int m_SortingOrder;
        [SerializeField] internal RenderMode m_RenderMode;
        [SerializeField] internal Camera m_Camera;
        [SerializeField] internal string m_SortingLayerName = "Default";
        [SerializeField] internal float m_ScaleFactor = 1f;

        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        /// <summary>
        /// Sizes a parentless canvas to the screen once, when it is added, whatever its render
        /// mode; Unity resizes an overlay root canvas as the screen changes.
        /// </summary>
        internal override void OnAdded()
        {
            if (transform.parent == null) ((RectTransform)transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }
}
