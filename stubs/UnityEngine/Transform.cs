// Stand-in for UnityEngine.Transform (Unity engine, not available here): the hierarchy (parent, ordered
// children, Find by path "a/b") and the pose: local position/rotation/scale, world values derived through the
// parents (position = parent.TransformPoint(localPosition)); setting parent keeps the world pose.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each node's pose as local position, rotation and scale relative to parentTr, and
    /// computes world values by recursing up the parent chain; world setters convert back through
    /// the parent's inverse. SetParent refuses cycles, moves the node between the parents' children
    /// lists, and when keeping the world pose re-applies the saved position and rotation and
    /// divides the saved scale by the new parent's lossyScale, with zero components giving 0. It
    /// then calls Engine.SyncTree.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos = new Vector3(0f, 0f, 0f);
        internal Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 localScl = new Vector3(1f, 1f, 1f);
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTr)) return;
            for (Transform p = parent; p is not null; p = p.parentTr)
                if (ReferenceEquals(p, this)) { Debug.LogError("Can't make '" + name + "' a child of itself or of its own child."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTr is not null) Engine.RemoveRef(parentTr.children, this);
            parentTr = parent;
            if (parent is not null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.SyncTree(go);
        }

        public Transform root { get { Transform t = this; while (t.parentTr is not null) t = t.parentTr; return t; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return children[index];
        }

        // A child by name, or a descendant by path "a/b/c" (inactive ones too).
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.destroyed && c.name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // ---- pose ----
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTr is null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr is null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr is null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr is null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentTr is null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, position);
            return parentTr is null ? p : parentTr.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentTr is null ? position : parentTr.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }

        // ---- movement (relative to the object's own axes) ----
        public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }
        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
