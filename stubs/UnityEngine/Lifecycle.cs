// Stand-in of the Unity engine's script lifecycle: scene roots, Awake/OnEnable/Start/Update/OnDisable/OnDestroy by reflection, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_Destroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);
        internal static GameObject[] Roots() => s_Roots.FindAll(g => !g.m_Destroyed).ToArray();

        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            if (s_Methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t is not null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsAbstract) { found = mi; break; }
                }
                if (found != null) break;
            }
            s_Methods[(type, name, argc)] = found;
            return found;
        }

        internal static void Send(object target, string name, params object[] args)
        {
            MethodInfo mi = FindMessage(target.GetType(), name, args.Length);
            if (mi != null) Call(target, mi, args);
        }

        internal static void Call(object target, MethodInfo mi, object[] args)
        {
            try
            {
                object r = mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator is run as a coroutine, Awake and Update
                // included; Unity does this for Start and some other messages but not for Awake or
                // Update.
                if (r is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            s_Behaviours.Add(mb);
            s_PendingStart.Add(mb);
            Send(mb, "Awake");
            EnabledChanged(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_Awoken || mb.m_Destroyed) return;
            bool on = mb.m_Enabled && mb.m_GameObject.inScene;
            if (on == mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.inScene;
            if (was == now) return;
            go.Walk(g =>
            {
                if (g != go && !g.m_ActiveSelf) return false;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (now && !mb.m_Awoken) Awaken(mb);
                    else EnabledChanged(mb);
                    if (!now) CoroutineRunner.Stop(mb, r => true);
                }
                return true;
            });
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_Destroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));

        internal static void RunDestroys()
        {
            while (true)
            {
                List<KeyValuePair<Object, double>> due = s_Destroy.FindAll(d => d.Value <= Time.s_Time + 1e-6);
                if (due.Count == 0) return;
                s_Destroy.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
                foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            List<Component> comps = new List<Component>();
            List<GameObject> gos = new List<GameObject>();
            GameObject go = obj as GameObject;
            if (go is not null) go.Walk(g => { gos.Add(g); comps.AddRange(g.m_Components); return true; });
            else if (obj is Component single) comps.Add(single);
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) Send(mb, "OnDestroy");
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb)
                {
                    CoroutineRunner.Stop(mb, r => true);
                    s_Behaviours.Remove(mb);
                    s_PendingStart.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            gos.ForEach(g => g.m_Destroyed = true);
            if (go is not null)
            {
                Transform t = go.m_Transform;
                if (t.m_Parent is not null) t.m_Parent.m_Children.Remove(t);
                else RemoveRoot(go);
            }
            else if (obj is Component comp)
            {
                comp.m_GameObject.m_Components.Remove(comp);
            }
            obj.m_Destroyed = true;
        }

        internal static void RunStart()
        {
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (MonoBehaviour mb in s_PendingStart.ToArray())
                {
                    if (mb.m_Destroyed) s_PendingStart.Remove(mb);
                    else if (mb.isActiveAndEnabled)
                    {
                        s_PendingStart.Remove(mb);
                        mb.m_Started = true;
                        Send(mb, "Start");
                        progressed = true;
                    }
                }
            }
        }

        internal static void RunUpdate(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                MethodInfo mi = FindMessage(mb.GetType(), name, 0);
                if (mi != null) Call(mb, mi, null);
            }
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_GameObject.inScene) Send(mb, name, args);
            }
        }

        internal static void Reset()
        {
            // Objects are only marked destroyed here, without OnDisable or OnDestroy; Unity sends
            // both when a scene is unloaded.
            foreach (GameObject root in s_Roots) root.Walk(g => { g.m_Destroyed = true; g.m_Components.ForEach(c => c.m_Destroyed = true); return true; });
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Destroy.Clear();
        }
    }
}
