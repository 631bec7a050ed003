// Stand-in for Unity's UnityEngine.Object: names, "fake null" after Destroy, Instantiate as a deep
// clone (field references into the cloned hierarchy point at the clones), deferred Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable SYSLIB0050 // [NonSerialized]/[Serializable] flags decide what Instantiate copies, as in Unity

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// This is plain reference equality, so a destroyed object does not Equals null here.
        /// Unity's Equals treats a destroyed object as null, the way == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        // Destroyed at the end of the frame (Host.Frame), as in Unity.
        public static void Destroy(Object obj) { if (!Dead(obj)) Host.destroyQueue.Add(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);
        // Only Quaternion.identity is ever passed: the clone gets no rotation.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, position);

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Anything that is neither a GameObject nor a Component throws here, whereas Unity
            // also instantiates other Objects such as ScriptableObjects.
            var src = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Only GameObjects and components can be instantiated.");
            var map = new Dictionary<Object, Object>();
            var go = CloneTree(src, map);
            go.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, typeof(Component), map);
            if (parent is not null) go.transform.Attach(parent);
            if (position.HasValue) { go.transform.position = position.Value; go.transform.eulerAngles = Vector3.zero; }
            if (go.activeInHierarchy) Host.Propagate(go, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
                if (c is not Transform) go.AddRaw((Component)(map[c] = (Component)Activator.CreateInstance(c.GetType(), true)));
            foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        // Copies every public and private instance field not marked [NonSerialized] or readonly.
        static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map)
        {
            // Private fields are copied whether or not they carry SerializeField, unlike Unity,
            // which copies only public fields and those marked SerializeField.
            for (var t = src.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0 && Copy(f.GetValue(src), map, out var v)) f.SetValue(dst, v);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // False when the value is not copied (e.g. a Dictionary): the clone keeps its own initial value.
        static bool Copy(object v, Dictionary<Object, Object> map, out object r)
        {
            r = v;
            switch (v)
            {
                case null: case string: return true;
                case Object o: r = map.TryGetValue(o, out var m) ? m : o; return true;
                case Events.UnityEventBase e: r = e.CloneFor(map); return true;
                // Delegates are copied with their targets remapped to the clones. Unity does not
                // serialize plain delegate fields, so its clone keeps the field's initial value.
                case Delegate d: r = Remap(d, map); return true;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, out var x) ? x : a.GetValue(i), i);
                    r = na; return true;
            }
            var type = v.GetType();
            if (type.IsValueType) return true;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) nl.Add(Copy(e, map, out var x) ? x : e);
                r = nl; return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.Namespace?.StartsWith("System") == true) return false;
            r = memberwiseClone.Invoke(v, null);
            CopyFields(v, r, typeof(object), map);
            return true;
        }

        internal static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
        {
            if (d == null) return null;
            var parts = d.GetInvocationList().Select(p => p.Target is Object o && map.TryGetValue(o, out var n)
                ? Delegate.CreateDelegate(p.GetType(), n, p.Method) : p);
            return Delegate.Combine(parts.ToArray());
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
