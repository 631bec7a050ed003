// Stand-in for Unity's UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable),
// GetComponent lookups by type and GameObject.Find over the live, active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform t;
        bool active = true;

        // Every object's transform is a RectTransform.
        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            AddRaw(t = new RectTransform());
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public bool activeSelf { get => active; internal set => active = value; }
        public bool activeInHierarchy => active && !destroyed && (t.parentT is null || t.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.Propagate(this, value);
        }

        internal void AddRaw(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) { Host.behaviours.Add(mb); Host.pendingStart.Add(mb); }
        }

        // Adds the [RequireComponent] types first; Awake/OnEnable run now if the object is active, Start on the next frame.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            AddRaw(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Enable();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T x) return x;
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // This object first, then its ancestors (inactive ones included).
        public T GetComponentInParent<T>()
        {
            for (var tr = t; tr is not null; tr = tr.parentT)
            {
                var x = tr.gameObject.GetComponent<T>();
                if (x is not null) return x;
            }
            return default;
        }

        // An active object by name, or by path ("BetContainer/7"; a leading "/" anchors it at a root).
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Host.objects)
            {
                if (!go.activeInHierarchy) continue;
                var tr = go.t;
                int i = parts.Length - 1;
                for (; i >= 0 && tr is not null && tr.name == parts[i]; i--) tr = tr.parentT;
                if (i < 0 && (!name.StartsWith("/") || tr is null)) return go;
            }
            return null;
        }
    }
}
