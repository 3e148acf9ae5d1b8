// Stand-in for Unity, written for this project: assets, saved values, touch input, logging, the
// application and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The asset registered under the path, else null.</summary>
        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Registers an asset; an object registered as a prefab leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject prefab) MakeAsset(prefab);
        }

        static void MakeAsset(GameObject o)
        {
            o.asset = true;
            Engine.objects.Remove(o);
            foreach (Transform child in o.transform) MakeAsset(child.gameObject);
        }
    }

    /// <summary>Ints and strings, kept in a file when one is opened, else only in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Loads the values kept in the file, and keeps every change there; null for memory only.</summary>
        public static void Open(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
            }
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file == null) return;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        /// <summary>The touches of the frames to come, until set again.</summary>
        public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("  log " + message); }
    }

    public static class Application
    {
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>Records the request; nothing quits.</summary>
        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("  quit requested");
        }

        /// <summary>Records the link; nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("  link " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int active = -1, pending = -1;

        /// <summary>Registers what builds the scene of a build index.</summary>
        public static void Register(int index, Action build) { scenes[index] = build; }

        internal static void Reset()
        {
            scenes.Clear();
            active = pending = -1;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>Unloads the scene's objects and builds the scene; during a frame, at its end.</summary>
        public static void LoadScene(int index)
        {
            pending = index;
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            foreach (GameObject o in Engine.objects.ToArray()) Engine.DestroyNow(o);
            active = pending;
            pending = -1;
            scenes[active]();
        }
    }
}
