// Stand-in for Unity's UnityEngine.Transform and RectTransform: the child list in sibling order,
// Find by name or path, reparenting, and positions (world = sum of local positions; no scale or rotation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, scale = Vector3.one, euler;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.position + localPos;
            set => localPos = parentT is null ? value : value - parentT.position;
        }
        public Vector3 eulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        // Direct children by name, "a/b" paths; inactive children included.
        public Transform Find(string n)
        {
            var tr = this;
            foreach (var part in n.Split('/'))
            {
                tr = tr.children.Find(c => c.name == part);
                if (tr is null) return null;
            }
            return tr;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (var a = p; a is not null; a = a.parentT) if (a == this) return;
            var world = position;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Host.Propagate(gameObject, !was);
        }

        // Moves to the end of p's children without any lifecycle call.
        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        // A snapshot, so destroying or moving children inside a foreach is safe.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
