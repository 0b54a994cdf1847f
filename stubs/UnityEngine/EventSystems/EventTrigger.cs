// Stand-in of Unity UI's EventTrigger: a view's pointer down and up entries, each the name of a method that is called, as the prefab's persistent call, on the nearest component above that has it.
using System.Reflection;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string pointerDown;
        public string pointerUp;

        public void OnPointerDown(PointerEventData eventData) => Call(pointerDown);
        public void OnPointerUp(PointerEventData eventData) => Call(pointerUp);

        void Call(string method)
        {
            if (string.IsNullOrEmpty(method)) return;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
                    if (m != null)
                    {
                        m.Invoke(c, null);
                        return;
                    }
                }
            }
            Debug.LogWarning("EventTrigger: no " + method + " above " + name);
        }
    }
}
