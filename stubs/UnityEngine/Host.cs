// Stand-in for the Unity engine: the frame, messages, coroutines, scenes, time and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// What the engine does around the scripts; the host (example/, tests/) calls AddScene, Frame and Reset.
    /// </summary>
    public static class Host {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public float due;
            public int frame;
            public bool stopped;
        }

        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string name, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static string pendingLevel;
        static int frameCount;

        /// <summary>Host: adds a scene to the build list; its index is its place in the list.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>Host: runs one frame of the given length.</summary>
        public static void Frame(float seconds) {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Running().Where(started.Add).ToList()) Send(b, "Start");
            foreach (var b in Running()) Send(b, "FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            if (Input.GetButtonDown("Fire1")) Physics2D.MouseDown();
            foreach (var b in Running()) Send(b, "Update");
            foreach (var r in routines.ToList()) {
                if (!r.stopped && r.owner && r.frame < frameCount && Due(r.due)) Step(r);
            }
            routines.RemoveAll(r => r.stopped || !r.owner);
            foreach (var call in invokes.Where(i => Due(i.due)).ToList()) {
                invokes.Remove(call);
                if (call.owner) Send(call.owner, call.name);
            }
            DestroyDue();
            if (pendingLevel != null) Load();
            Input.Clear();
        }

        /// <summary>Host: destroys every object and clears time, input, preferences, scenes and quit.</summary>
        public static void Reset() {
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            scenes.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingLevel = null;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            Application.quitRequested = false;
            Application.openedURL = null;
        }

        // A little slack, so that a wait of 0.3 s ends on the frame that sums to it.
        static bool Due(float due) { return Time.time >= due - 1e-4f; }

        static IEnumerable<MonoBehaviour> Behaviours() {
            return GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static IEnumerable<MonoBehaviour> Running() {
            return GameObject.Active<MonoBehaviour>().Where(b => b.enabled);
        }

        /// <summary>Calls the script's own method of that name, whatever its access, the most derived first.</summary>
        internal static object Send(MonoBehaviour b, string name, params object[] args) {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                var m = t.GetMethod(name, Members);
                if (m != null) {
                    return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                }
            }
            return null;
        }

        internal static void SendAll(GameObject g, string name, object arg) {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, name, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name) {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r) {
            if (!r.body.MoveNext()) {
                r.stopped = true;
                return;
            }
            r.frame = frameCount;
            r.due = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        static void DestroyDue() {
            foreach (var d in destroys.Where(d => Due(d.due)).ToList()) {
                destroys.Remove(d);
                if (d.obj is GameObject g) DestroyNow(g);
                else if (d.obj is Component c && c) Remove(c);
            }
        }

        static void DestroyNow(GameObject g) {
            if (!g) return;
            foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            g.transform.SetParent(null);
            foreach (var c in g.components.ToList()) Remove(c);
            g.destroyed = true;
            GameObject.all.Remove(g);
        }

        static void Remove(Component c) {
            c.gameObject.components.Remove(c);
            c.destroyed = true;
            if (c is MonoBehaviour b) {
                started.Remove(b);
                if (awoken.Remove(b)) Send(b, "OnDestroy");
            }
        }

        // Unloads every object not kept, builds the new scene, then tells every behaviour.
        static void Load() {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            Application.loadedLevelName = name;
            Application.loadedLevel = scenes.FindIndex(s => s.name == name);
            scenes.FirstOrDefault(s => s.name == name).build?.Invoke();
            foreach (var b in Behaviours()) Send(b, "OnLevelWasLoaded", Application.loadedLevel);
            DestroyDue();
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        /// <summary>Host reads: Quit was asked for.</summary>
        public static bool quitRequested;
        /// <summary>Host reads: the last address OpenURL was asked to open.</summary>
        public static string openedURL;

        // Takes effect at the end of the frame; the last request wins.
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void LoadLevel(int index) { Host.pendingLevel = Host.scenes[index].name; }
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedURL = url; }
    }
}
