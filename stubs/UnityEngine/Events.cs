// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        public void RemoveAllListeners() => calls.Clear();

        // For Instantiate: listeners on objects inside the cloned hierarchy move to their clones.
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)System.Activator.CreateInstance(GetType(), true);
            foreach (var c in calls) e.calls.Add((UnityAction)Object.Remap(c, map));
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}
