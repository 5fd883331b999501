// Stand-in for the Unity engine: the frame loop, time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of a fixed length: Awake, Start, FixedUpdate, Update, coroutines, animators and
    /// animations, coroutines waiting for the end of the frame, then the destroys.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static int frame;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            Component[] components = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
            MonoBehaviour[] scripts = components.OfType<MonoBehaviour>().ToArray();
            // Awake waits for the next frame here; Unity calls it at once when an active object is
            // loaded or instantiated.
            Each(scripts, m => !m.awoken, m => { m.awoken = true; Call(m, "Awake"); });
            Each(scripts, m => m.enabled && !m.started, m => { m.started = true; Call(m, "Start"); });
            // FixedUpdate runs exactly once per frame here; Unity may run it zero or several times
            // per frame on its own fixed step.
            Each(scripts, m => m.enabled && m.started, m => Call(m, "FixedUpdate"));
            Each(scripts, m => m.enabled && m.started, m => Call(m, "Update"));
            Each(scripts, m => true, m => Resume(m, false));
            Each(components.OfType<Behaviour>().ToArray(), b => b.enabled, b => b.Tick(FrameTime));
            SceneManager.Tick();
            Each(scripts, m => true, m => Resume(m, true));
            Object.DestroyPending();
            CrossPlatformInputManager.EndFrame();
            frame++;
        }

        static void Each<T>(T[] components, Func<T, bool> when, Action<T> action) where T : Component
        {
            foreach (T c in components)
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy && when(c))
                {
                    action(c);
                }
            }
        }

        static void Resume(MonoBehaviour m, bool endOfFrame)
        {
            foreach (Coroutine c in m.routines.ToArray())
            {
                if (c.endOfFrame == endOfFrame && frame >= c.fromFrame && Time.time >= c.until - 0.0001f)
                {
                    c.Step();
                }
            }
            m.routines.RemoveAll(c => c.done);
        }

        static void Call(MonoBehaviour m, string name)
        {
            Find(m.GetType(), name, 0)?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// A script's message method, private ones of base classes included.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == parameters);
                }
                methods[(type, name, parameters)] = found;
            }
            return found;
        }
    }

    internal class Coroutine
    {
        internal IEnumerator routine;
        internal int fromFrame;
        internal float until;
        internal bool endOfFrame, done;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            fromFrame = Engine.frame + 1;
            endOfFrame = routine.Current is WaitForEndOfFrame;
            until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            if (endOfFrame)
            {
                fromFrame--;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here; Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.frame * Engine.FrameTime; } }
    }
}
