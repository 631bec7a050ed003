// Stand-in for Unity's player loop and input system: the host (the example program, the tests) runs
// frames on one game clock, clicks, hovers and presses keys. Exceptions in game code are logged and
// the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal const double Eps = 1e-4;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double clock;
        internal static int frame;

        // Runs each frame after the Starts, before the Updates.
        public static event Action BeforeUpdate;

        // One frame: Starts, BeforeUpdate, Updates, coroutines, Invokes, tweens, destroys, then the key states roll.
        public static void Frame(float seconds)
        {
            // Frame sends only Start and Update to behaviours, while Unity's player loop also
            // sends FixedUpdate and LateUpdate.
            frame++;
            Time.deltaTime = seconds;
            clock += seconds;
            RunStarts();
            if (BeforeUpdate != null) foreach (Action a in BeforeUpdate.GetInvocationList()) Guard(a);
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) mb.Send("Update");
            foreach (var r in routines.ToArray()) if (r.Due) r.Step();
            foreach (var c in invokes.Where(c => c.due <= clock + Eps).ToArray())
            {
                invokes.Remove(c);
                if (c.target && !c.target.Send(c.method))
                    Debug.Write($"Trying to Invoke method: {c.target.GetType().Name}.{c.method} couldn't be called.");
            }
            LeanTween.Step(seconds);
            if (destroyQueue.Count > 0)
            {
                while (destroyQueue.Count > 0) { var o = destroyQueue[0]; destroyQueue.RemoveAt(0); DestroyNow(o); }
                Sweep();
            }
            Input.Roll();
        }

        // Frames of 1/30 s until that much game time has passed.
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 30); i < n; i++) Frame(1f / 30);
        }

        // Left: each interactable Button runs onClick; then every IPointerClickHandler on the object.
        public static void Click(GameObject go, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            if (go == null || !go.activeInHierarchy) return;
            if (button == PointerEventData.InputButton.Left)
                foreach (var b in go.GetComponents<Button>()) if (b.interactable && b.enabled) Guard(b.onClick.Invoke);
            var data = new PointerEventData { button = button };
            // Only handlers on the clicked object itself are called here, while Unity's event
            // system bubbles a click up to the nearest ancestor that has a click handler.
            foreach (var h in Handlers<IPointerClickHandler>(go)) Guard(() => h.OnPointerClick(data));
        }

        public static void Enter(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var h in Handlers<IPointerEnterHandler>(go)) Guard(() => h.OnPointerEnter(new PointerEventData()));
        }

        public static void Exit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var h in Handlers<IPointerExitHandler>(go)) Guard(() => h.OnPointerExit(new PointerEventData()));
        }

        static IEnumerable<T> Handlers<T>(GameObject go) => go.GetComponents<T>().Where(h => h is not Behaviour b || b.enabled);

        // GetKeyDown and GetKey until the end of the next frame, GetKeyUp during the frame after.
        public static void PressKey(KeyCode key) => Input.Press(key);

        public static GameObject Find(string nameOrPath) => GameObject.Find(nameOrPath);

        // Destroys every object now and resets the clock, input, tweens, Application records and BeforeUpdate.
        public static void Clear()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentT is null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            LeanTween.tweens.Clear();
            Input.Clear();
            clock = 0; frame = 0; Time.deltaTime = 0;
            Application.QuitCalled = false; Application.OpenedURL = null;
            BeforeUpdate = null;
            EventSystem.current = null;
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in pendingStart.ToArray())
                {
                    if (!mb.destroyed && (!mb.enabled || !mb.gameObject.activeInHierarchy)) continue;
                    pendingStart.Remove(mb);
                    if (mb.destroyed) continue;
                    mb.started = any = true;
                    mb.Send("Start");
                }
            }
        }

        // The hierarchy under go (go itself and its activeSelf descendants) became active or inactive.
        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { if (on) mb.Enable(); else mb.Disable(); }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf) Propagate(ch.gameObject, on);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Propagate(go, false);
                    Kill(go);
                    go.transform.Attach(null);
                    break;
                // Destroying a Transform does nothing here, and Unity refuses it as well but logs
                // an error.
                case Transform _:
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        if (c.gameObject.activeInHierarchy) mb.Disable();
                        if (mb.awoken) mb.Send("OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) mb.Send("OnDestroy");
            foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }

        static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            pendingStart.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(c => c.target.destroyed);
            foreach (var r in routines) if (r.owner.destroyed) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        internal static void StopRoutines(MonoBehaviour mb, IEnumerator root)
        {
            foreach (var r in routines) if (ReferenceEquals(r.owner, mb) && (root == null || ReferenceEquals(r.root, root))) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        internal static bool Guard(Action a)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.Write(e.ToString());
                return false;
            }
        }
    }
}
