// Stand-in for Unity's small engine classes: Time, Debug, Input, KeyCode, TextAnchor, Application,
// Animator, AudioSource, ParticleSystem (state only), AnimationCurve, Sprite and the Inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input.Roll moves every held key into the released set and empties the held set, so GetKey is
    /// true only on the frame a key was pressed. In Unity, GetKey stays true for as long as the key
    /// is down.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.clock;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        internal static void Write(string s) => Console.Error.WriteLine(s);
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        internal static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        internal static void Roll() { up.Clear(); up.UnionWith(held); down.Clear(); held.Clear(); }
        internal static void Clear() { down.Clear(); held.Clear(); up.Clear(); }
    }

    public enum KeyCode { Return = 13, Escape = 27, C = 99, D = 100, I = 105, R = 114, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    // Quit and OpenURL only record the call.
    public static class Application
    {
        public static bool QuitCalled;
        public static string OpenedURL;
        /// <summary>
        /// This stub always returns the fixed string "1.0", whereas Unity returns the version set
        /// in the project's player settings.
        /// </summary>
        public static string version => "1.0";
        public static void Quit() => QuitCalled = true;
        public static void OpenURL(string url) => OpenedURL = url;
    }

    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        public float speed { get; set; } = 1;
        public void Play(string stateName) => CurrentState = stateName;
        /// <summary>
        /// The transition duration is ignored and the state switches at once, unlike Unity, which
        /// blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => CurrentState = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    // A straight line between two keys, clamped outside them; the parameterless one runs 0..1.
    [Serializable]
    public class AnimationCurve
    {
        float t0, v0, t1 = 1, v1 = 1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        public float Evaluate(float time) =>
            time <= t0 ? v0 : time >= t1 ? v1 : v0 + (v1 - v0) * (time - t0) / (t1 - t0);
    }

    // A blank placeholder with a name.
    public class Sprite : Object { }

    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
