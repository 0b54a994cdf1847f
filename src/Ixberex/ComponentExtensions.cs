using UnityEngine;

/// <summary>
/// In the global namespace, as its callers import only UnityEngine, UnityEngine.UI and DG.Tweening.
/// </summary>
public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component c)
    {
        return c.transform as RectTransform;
    }
}
