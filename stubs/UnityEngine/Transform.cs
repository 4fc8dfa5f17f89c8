// Stand-in for Unity's engine: Transform (parent/child tree, local and world values) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        [NonSerialized] internal Transform par;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Transform parent => par;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => par is null ? localPos : par.ToWorld(localPos);
            set => localPos = par is null ? value : par.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => par is null ? localRot : par.rotation * localRot;
            set => localRot = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        Vector3 Lossy => par is null ? localScl : Vector3.Scale(par.Lossy, localScl);

        Vector3 ToWorld(Vector3 p)
        {
            p = localPos + localRot * Vector3.Scale(localScl, p);
            return par is null ? p : par.ToWorld(p);
        }

        Vector3 ToLocal(Vector3 p)
        {
            if (!(par is null)) p = par.ToLocal(p);
            return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>worldPositionStays keeps the world position, rotation and scale; otherwise the local values stay.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = Lossy;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            par?.children.Remove(this);
            par = parent;
            par?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = par is null ? scale : Divide(scale, par.Lossy);
            }
            Host.Changed(go, was);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);

        /// <summary>A direct child by name, or null.</summary>
        public Transform FindChild(string name) => children.Find(c => c.name == name);

        internal void Take(Transform old)
        {
            localPos = old.localPos; localRot = old.localRot; localScl = old.localScl;
            par = old.par;
            children = old.children;
            foreach (var c in children) c.par = this;
            if (!(par is null)) par.children[par.children.IndexOf(old)] = this;
        }
    }

    /// <summary>rect has the width and height of sizeDelta.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Only sizeDelta counts here; in Unity the rect also grows by the parent's size times
        /// (anchorMax - anchorMin) when the anchors differ.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}
