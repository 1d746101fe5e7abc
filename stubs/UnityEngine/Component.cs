// Stand-in for the Unity engine (UnityEngine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject engGo;

        public Component() { engGo = Host.s_Constructing; }

        public GameObject gameObject => engGo;
        public Transform transform => engGo?.engTransform;
        public string tag { get => engGo.tag; set => engGo.tag = value; }
        public bool CompareTag(string t) => engGo.CompareTag(t);

        public T GetComponent<T>() => engGo.GetComponent<T>();
        public Component GetComponent(Type type) => engGo.GetComponent(type);
        public T[] GetComponents<T>() => engGo.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => engGo.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => engGo.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => engGo.GetComponentInParent<T>();

        public void SendMessage(string methodName, SendMessageOptions options) => engGo.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => engGo.SendMessage(methodName, value, options);
    }
}
