// Stand-in of Unity UI's CanvasScaler and GraphicRaycaster: scale settings and host-reported raycast hits.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] ScaleMode m_UiScaleMode;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] float m_MatchWidthOrHeight;
        [SerializeField] float m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode { get => m_UiScaleMode; set => m_UiScaleMode = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = Mathf.Max(0.01f, value); }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set => m_ScreenMatchMode = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
        public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }

        /// <summary>
        /// Scaling is computed only when the component is enabled, unlike Unity, which recomputes
        /// it every frame, so later setting or screen changes apply only on re-enable.
        /// </summary>
        protected override void OnEnable() => Handle();

        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            float s = m_ScaleFactor;
            // ConstantPhysicalSize falls back to scaleFactor here; Unity derives that scale from
            // the screen dpi.
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float w = Screen.width / m_ReferenceResolution.x, h = Screen.height / m_ReferenceResolution.y;
                if (m_ScreenMatchMode == ScreenMatchMode.Expand) s = Math.Min(w, h);
                else if (m_ScreenMatchMode == ScreenMatchMode.Shrink) s = Math.Max(w, h);
                else s = (float)Math.Pow(2, Mathf.Lerp((float)Math.Log(w, 2), (float)Math.Log(h, 2), m_MatchWidthOrHeight));
            }
            canvas.scaleFactor = s;
            ((RectTransform)transform).sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }

        [SerializeField] bool m_IgnoreReversedGraphics = true;
        [SerializeField] BlockingObjects m_BlockingObjects;

        public bool ignoreReversedGraphics { get => m_IgnoreReversedGraphics; set => m_IgnoreReversedGraphics = value; }
        public BlockingObjects blockingObjects { get => m_BlockingObjects; set => m_BlockingObjects = value; }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // raycastTarget and blockingObjects are ignored here, unlike in Unity.
            foreach (GameObject go in EventSystem.current.hostRaycastHits)
            {
                if (go == null || !go.activeInHierarchy || !go.transform.IsChildOf(transform)) continue;
                resultAppendList.Add(new RaycastResult { gameObject = go, module = this, screenPosition = eventData.position, index = resultAppendList.Count });
            }
        }
    }
}
