// Stand-in for the Unity engine (UnityEngine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 engPos, engScale = Vector3.one;
        internal Quaternion engRot = Quaternion.identity;
        internal Transform engParent;
        internal List<Transform> engChildren = new List<Transform>();

        public Vector3 localPosition { get => engPos; set => engPos = value; }
        public Quaternion localRotation { get => engRot; set => engRot = value; }
        public Vector3 localScale { get => engScale; set => engScale = value; }
        public Vector3 localEulerAngles { get => engRot.eulerAngles; set => engRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => engParent == null ? engPos : engParent.TransformPoint(engPos);
            set => engPos = engParent == null ? value : engParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => engParent == null ? engRot : engParent.rotation * engRot;
            set => engRot = engParent == null ? value : Quaternion.Inverse(engParent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => engParent == null ? engScale : Vector3.Scale(engParent.lossyScale, engScale);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = engPos + engRot * Vector3.Scale(engScale, p);
            return engParent == null ? q : engParent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(engRot) * ((engParent == null ? p : engParent.InverseTransformPoint(p)) - engPos);
            return new Vector3(Div(q.x, engScale.x), Div(q.y, engScale.y), Div(q.z, engScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 eulers) => engRot = engRot * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform parent { get => engParent; set => SetParent(value); }
        public Transform root => engParent == null ? this : engParent.root;
        public int childCount => engChildren.Count;
        public Transform GetChild(int index) => engChildren[index];
        public IEnumerator GetEnumerator() => engChildren.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null;
            if (p == engParent) return;
            for (var a = p; a != null; a = a.engParent) if (a == this) return;
            bool was = engGo.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                engScale = p == null ? ws : new Vector3(Div(ws.x, p.lossyScale.x), Div(ws.y, p.lossyScale.y), Div(ws.z, p.lossyScale.z));
            }
            if (was != engGo.activeInHierarchy) Host.HierarchyChanged(engGo, !was);
        }
        internal void SetParentRaw(Transform p)
        {
            engParent?.engChildren.Remove(this);
            engParent = p;
            p?.engChildren.Add(this);
        }

        // Finds a direct child by name, or a descendant by a "a/b" path.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.engChildren) if (c.engGo.engName == part) { next = c; break; }
                if ((cur = next) == null) return null;
            }
            return cur;
        }

        internal virtual void CopyLocal(Transform s) { engPos = s.engPos; engRot = s.engRot; engScale = s.engScale; }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // Here this is plain local x and y, whatever the anchors and pivot, while in Unity it
            // is the pivot's offset from the anchor reference point.
            get => new Vector2(engPos.x, engPos.y);
            set => engPos = new Vector3(value.x, value.y, engPos.z);
        }
        public Vector2 sizeDelta
        {
            // This stored value is the whole rect size even when the anchors are apart, whereas in
            // Unity sizeDelta is the size minus the span between the anchors.
            get => size;
            set
            {
                if (size.x == value.x && size.y == value.y) return;
                size = value;
                if (engGo == null || !engGo.activeInHierarchy) return;
                foreach (var c in engGo.engComps.ToArray()) if (c is MonoBehaviour mb && mb.engAwoken) Host.Send(mb, "OnRectTransformDimensionsChange");
            }
        }
        /// <summary>
        /// The rect comes from the pivot and stored size alone, so the anchors and the parent's
        /// size never change it, unlike Unity.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);

        internal override void CopyLocal(Transform s)
        {
            base.CopyLocal(s);
            if (s is RectTransform r) { size = r.size; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }
        }
    }
}
