// Stand-in of the Unity engine's MonoBehaviour: lifecycle state, coroutines, Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!m_GameObject.inScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, c => c.m_Root == routine);
        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(this, c => c == routine);
        public void StopAllCoroutines() => CoroutineRunner.Stop(this, c => true);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo mi = Lifecycle.FindMessage(GetType(), methodName, 0);
            if (mi == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            // Invoke runs as one of this behaviour's coroutines, so StopAllCoroutines also cancels
            // it; in Unity, Invoke is kept apart from coroutines and StopAllCoroutines leaves it
            // running.
            Coroutine c = StartCoroutine(InvokeRoutine(mi, time, repeatRate));
            if (c != null) c.m_Invoke = methodName;
        }

        public void CancelInvoke() => CoroutineRunner.Stop(this, c => c.m_Invoke != null);
        public void CancelInvoke(string methodName) => CoroutineRunner.Stop(this, c => c.m_Invoke == methodName);
        public bool IsInvoking(string methodName) => CoroutineRunner.Any(this, c => c.m_Invoke == methodName);

        IEnumerator InvokeRoutine(MethodInfo mi, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Lifecycle.Call(this, mi, null);
                if (repeatRate < 0f) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        public static void print(object message) => Debug.Log(message);
    }
}
