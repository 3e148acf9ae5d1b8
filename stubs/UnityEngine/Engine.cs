// Stand-in for Unity, written for this project: the frame loop that the example and the tests drive,
// coroutines, end-of-frame destruction and game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of 1/60 s: Start once before a behaviour's first Update, physics messages, the
    /// touch's OnMouseDown, Update, coroutines, then the objects destroyed during the frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static int frameCount { get; private set; }
        public static bool inFrame { get; private set; }

        /// <summary>Exceptions thrown by scripts; as in Unity they are printed and the frame goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Empties the scene, assets, saved values and records, and sets time back to 0.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            errors.Clear();
            frameCount = 0;
            Resources.assets.Clear();
            SceneManager.Reset();
            PlayerPrefs.Open(null);
            Input.SetTouches();
            Physics.contacts.Clear();
            Random.InitState(0);
            AudioSource.played.Clear();
            Application.openedURLs.Clear();
            Application.quitRequested = false;
            Advertisements.Advertisement.Reset();
            Purchasing.Store.Reset();
            Analytics.Analytics.events.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            foreach (MonoBehaviour b in Live())
            {
                if (b.started) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            Physics.Step();
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out RaycastHit hit)) hit.transform.SendMessage("OnMouseDown");
            }
            foreach (MonoBehaviour b in Live())
            {
                if (b.started && IsLive(b)) Call(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.wakeFrame > frameCount || Time.time + 1e-4 < c.wakeTime) continue;
                // Disabling a behaviour ends its coroutines here, unlike Unity, where coroutines
                // stop only when the behaviour is destroyed or its object deactivated.
                if (!IsLive(c.owner)) c.done = true;
                else Step(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            inFrame = false;
            SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
                {
                    if (IsLive(b)) live.Add(b);
                }
            }
            return live;
        }

        static bool IsLive(MonoBehaviour b) =>
            !b.destroyed && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>Calls a method by name, public or not, as the engine calls its messages.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == args.Length) method = m;
                    }
                }
                methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            c.wakeFrame = frameCount + 1;
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here, whereas Unity waits for a nested coroutine to finish.
            c.wakeTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void Destroy(Object o) { doomed.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                go.transform.Attach(null);
                objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else if (o is Component c && !(o is Transform))
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int wakeFrame;
        internal float wakeTime;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Game time is counted in whole frames of exactly 1/60 s, so after 90 frames time is 1.5;
        /// Unity measures real elapsed time with a varying deltaTime.
        /// </summary>
        public static float time => Engine.frameCount * Engine.FrameTime;
        public static float deltaTime => Engine.FrameTime;
    }
}
