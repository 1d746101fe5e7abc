// Stand-in for the Unity engine (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        /// <summary>Whole plays plus the fraction of the current one; a state lasts 1 second here.</summary>
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public bool IsName(string n) => name != null && (n == name || n.EndsWith("." + name));
    }

    /// <summary>
    /// Keeps its parameters and, per layer, the state last given to Play and when it began. It
    /// plays no clips and has no transitions: triggers stay set until ResetTrigger, and the
    /// current state's normalised time runs at 1 per second of scaled time, times speed.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        class Param { public string name; public float value; }
        [Serializable]
        class LayerState { public int layer; public string state; public float start; }

        List<Param> parameters = new List<Param>();
        List<LayerState> layers = new List<LayerState>();
        public float speed = 1f;

        Param P(string name, bool create)
        {
            var p = parameters.Find(x => x.name == name);
            if (p == null && create) parameters.Add(p = new Param { name = name });
            return p;
        }
        float Get(string name) => P(name, false)?.value ?? 0f;
        void Set(string name, float v) => P(name, true).value = v;

        public void SetBool(string name, bool value) => Set(name, value ? 1 : 0);
        public bool GetBool(string name) => Get(name) != 0;
        public void SetInteger(string name, int value) => Set(name, value);
        public int GetInteger(string name) => (int)Get(name);
        public void SetFloat(string name, float value) => Set(name, value);
        public float GetFloat(string name) => Get(name);
        public void SetTrigger(string name) => Set(name, 1);
        public void ResetTrigger(string name) => Set(name, 0);

        /// <summary>Layer -1 means layer 0; normalizedTime -Infinity starts the state from 0.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0) layer = 0;
            var l = layers.Find(x => x.layer == layer);
            if (l == null) layers.Add(l = new LayerState { layer = layer });
            float t = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
            l.state = stateName;
            l.start = Time.time - t / Math.Max(Math.Abs(speed), 1e-6f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var l = layers.Find(x => x.layer == layerIndex);
            return new AnimatorStateInfo { name = l?.state, normalizedTime = l == null ? 0 : (Time.time - l.start) * speed };
        }

        public bool IsInTransition(int layerIndex) => false;

        /// <summary>Forgets every parameter and state, as a rebind to the controller's defaults does.</summary>
        public void Rebind() { parameters.Clear(); layers.Clear(); }
    }
}
