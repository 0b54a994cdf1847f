using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The root of the UI: its canvas, its camera and the parent of every open panel, whose
    /// sibling order is the draw order (last on top).
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        private Canvas m_RootCanvas;
        private Camera m_UICamera;
        private Transform m_PanelRoot;

        public Canvas rootCanvas
        {
            get { return m_RootCanvas; }
        }

        public Camera uiCamera
        {
            get { return m_UICamera; }
        }

        public Transform panelRoot
        {
            get { return m_PanelRoot; }
        }

        public void Init()
        {
            m_RootCanvas = gameObject.AddComponent<Canvas>();
            GameObject cam = new GameObject("UICamera");
            cam.transform.SetParent(transform, false);
            m_UICamera = cam.AddComponent<Camera>();
            GameObject root = new GameObject("PanelRoot");
            root.transform.SetParent(transform, false);
            m_PanelRoot = root.transform;
        }
    }
}
