// Stands in for UnityEngine.Transform: ordered children, local/world position and scale (rotation is only stored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        // Rotation does not take part in world positions here; it is kept as set.
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent is null ? value : Divide(value - _parent.position, _parent.lossyScale, value - _parent.position);
        }

        // Setting parent keeps the world position and scale, as in Unity.
        public Transform parent { get => _parent; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (Transform t = p; t != null; t = t._parent)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("A transform cannot be its own ancestor.");
            Vector3 world = position, scale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = world;
                if (p != null) localScale = Divide(scale, p.lossyScale, localScale);
            }
            Engine.HierarchyChanged(go);
        }

        // Links without moving; blank scene references stay after the real children.
        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            if (p is null) return;
            int at = p.children.Count;
            if (!go.blank)
                while (at > 0 && p.children[at - 1].go.blank) at--;
            p.children.Insert(at, this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        static Vector3 Divide(Vector3 v, Vector3 by, Vector3 fallback) => new Vector3(
            by.x != 0 ? v.x / by.x : fallback.x, by.y != 0 ? v.y / by.y : fallback.y, by.z != 0 ? v.z / by.z : fallback.z);
    }
}
