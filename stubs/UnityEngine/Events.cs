// Stand-in for the Unity engine (UnityEngine.Events).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only code-added listeners; Unity's Invoke also calls persistent listeners set in the
        /// Inspector.
        /// </summary>
        internal List<Delegate> engCalls = new List<Delegate>();
        public void RemoveAllListeners() => engCalls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => engCalls.Add(call);
        public void RemoveListener(UnityAction call) => engCalls.Remove(call);
        public void Invoke() { foreach (var d in engCalls.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => engCalls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => engCalls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var d in engCalls.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}
