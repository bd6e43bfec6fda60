// Stand-in for the Unity engine (not to be had here): the player loop (lifecycle, coroutines,
// Invoke, scenes, input, touches) that the host drives frame by frame through Host, and the
// engine's static classes, with only the members that the scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's side: registers scenes and plays frames, taps, keys and touches.</summary>
    public static class Host
    {
        /// <summary>
        /// In this stub every frame adds exactly this much, times timeScale, to the clock; in Unity
        /// the length of a frame varies.
        /// </summary>
        public const double FrameLength = 0.02;
        const double Epsilon = 1e-6;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public bool endOfFrame;
            public double until;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        internal static int scene = -1, pending = -1, frame;
        internal static double time;
        static string prefsFile;

        /// <summary>Live scene objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }
        public static IEnumerable<KeyValuePair<string, int>> Prefs { get { return prefs; } }

        /// <summary>Adds a scene to the build list (or replaces the one of that name).</summary>
        public static void Register(string name, Action build)
        {
            int index = IndexOf(name);
            if (index < 0)
                scenes.Add(new KeyValuePair<string, Action>(name, build));
            else
                scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        internal static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }
        internal static string SceneName { get { return scene < 0 ? "" : scenes[scene].Key; } }

        /// <summary>PlayerPrefs are read from this file and saved to it on every change.</summary>
        public static string PrefsFile
        {
            set
            {
                prefsFile = value;
                prefs.Clear();
                if (File.Exists(value))
                    foreach (var line in File.ReadAllLines(value))
                        if (line.Split('=') is var kv && kv.Length == 2 && int.TryParse(kv[1], out int n))
                            prefs[kv[0]] = n;
            }
        }

        internal static void SavePrefs()
        {
            if (prefsFile != null)
                File.WriteAllLines(prefsFile, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }

        /// <summary>Takes an object out of the scene: it serves only as an original for Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.live = false;
            objects.Remove(go);
            foreach (var child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        /// <summary>Loads the scene at once, as at the program's start.</summary>
        public static void Load(int index)
        {
            pending = index;
            LoadPending();
        }

        public static void Run(double seconds)
        {
            for (long n = (long)Math.Round(seconds / FrameLength); n > 0; n--)
                Frame(null);
        }

        /// <summary>A tap on a button: one frame in which the active object gets the message.</summary>
        public static bool Click(string name, string method, object arg = null)
        {
            var go = GameObject.Find(name);
            if (go is null)
                return false;
            // The message reaches the object even when its Button is not interactable; in Unity
            // such a button ignores the tap.
            Frame(() => go.SendMessage(method, arg));
            return true;
        }

        /// <summary>Presses the key: Input.GetKeyDown tells it during the next frame, which runs now.</summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
            Frame(null);
        }

        public static bool Collide(string a, string b) { return Touch(a, b, false); }
        public static bool Trigger(string a, string b) { return Touch(a, b, true); }

        static bool Touch(string a, string b, bool trigger)
        {
            GameObject x = GameObject.Find(a), y = GameObject.Find(b);
            if (x is null || y is null)
                return false;
            Frame(() => { Touched(x, y, trigger); Touched(y, x, trigger); });
            return true;
        }

        static void Touched(GameObject go, GameObject other, bool trigger)
        {
            object arg = trigger ? (object)other.GetComponent<Collider>() : new Collision { gameObject = other };
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Call(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", new[] { arg });
        }

        static void Frame(Action input)
        {
            frame++;
            time += FrameLength * Time.timeScale;
            RunStarts();
            input?.Invoke();
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.live && b.isActiveAndEnabled)
                    Call(b, "Update");
            foreach (var i in invokes.ToList())
                if (invokes.Contains(i) && time + Epsilon >= i.at)
                {
                    if (i.rate < 0)
                        invokes.Remove(i);
                    else
                        i.at += i.rate;
                    Call(i.owner, i.method);
                }
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && !r.endOfFrame && r.frame < frame && time + Epsilon >= r.until)
                    Step(r);
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.endOfFrame)
                    Step(r);
            keys.Clear();
            LoadPending();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static void RunStarts()
        {
            for (bool more = true; more; )
            {
                more = false;
                foreach (var b in Behaviours())
                    if (!b.started && b.awoken && b.gameObject.live && b.isActiveAndEnabled)
                    {
                        b.started = more = true;
                        Call(b, "Start");
                    }
            }
        }

        // The old scene's objects go (OnDisable lets static events go), then the new one is built,
        // woken (Awake, OnEnable) and started.
        static void LoadPending()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            foreach (var go in objects.ToList())
                if (go.transform.parent is null)
                    Kill(go);
            routines.Clear();
            invokes.Clear();
            scene = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (var go in objects.ToList())
                if (go.transform.parent is null && go.activeSelf)
                    Activation(go, true);
            RunStarts();
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // References inside the copy point to the copy's own objects.
            foreach (var b in map.Values.OfType<MonoBehaviour>())
                for (var type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(b);
                        if (value is Object o && map.TryGetValue(o, out var mapped))
                            f.SetValue(b, mapped);
                        else if (value is Object[] array)
                        {
                            var copy = (Object[])array.Clone();
                            for (int i = 0; i < copy.Length; i++)
                                if (copy[i] is Object item && map.TryGetValue(item, out mapped))
                                    copy[i] = mapped;
                            f.SetValue(b, copy);
                        }
                    }
            if (clone.activeSelf && !building)
                Activation(clone, true);
            return clone;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            go.transform.parent = parent;
            foreach (var c in source.components)
                if (!(c is Transform))
                    map[c] = go.Attach(c.Copy());
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>The object has just become active (or inactive) in the hierarchy, with its active children.</summary>
        internal static void Activation(GameObject go, bool on)
        {
            if (building || !go.live)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (on)
                    Wake(b);
                else
                {
                    if (b.awoken && b.enabled)
                        Call(b, "OnDisable");
                    routines.RemoveAll(r => ReferenceEquals(r.owner, b));
                }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Activation(child.gameObject, on);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        internal static void Kill(GameObject go)
        {
            if (go.activeInHierarchy)
                Activation(go, false);
            Erase(go);
        }

        static void Erase(GameObject go)
        {
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            go.live = false;
            objects.Remove(go);
            routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
            invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, go));
            foreach (var child in go.transform.children)
                Erase(child.gameObject);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); more = false; }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            var yielded = r.body.Current;
            r.frame = frame;
            r.endOfFrame = yielded is WaitForEndOfFrame;
            r.until = yielded is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out var found))
            {
                for (var t = type; found == null && t != null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                methods[(type, name, args)] = found;
            }
            return found;
        }

        /// <summary>Calls the method if the object has it; an exception is printed, as the engine logs it.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name, args.Length);
            if (m == null)
                return false;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Console.WriteLine(e); }
            return true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    /// <summary>
    /// Only Escape exists here, while Unity's KeyCode has a member for every key.
    /// </summary>
    public enum KeyCode { Escape }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Host.prefs.TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// This stub writes the prefs file on every change; Unity keeps prefs in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Host.prefs[key] = value;
            Host.SavePrefs();
        }

        public static bool HasKey(string key) { return Host.prefs.ContainsKey(key); }

        public static void DeleteAll()
        {
            Host.prefs.Clear();
            Host.SavePrefs();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub; Unity reports the platform that is actually running, such
        /// as WindowsEditor in the editor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int loadedLevel { get { return Host.scene; } }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        public static void LoadLevel(string name)
        {
            int index = Host.IndexOf(name);
            if (index < 0)
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in the build list.");
            else
                LoadLevel(index);
        }
    }

    public static class Resources
    {
        /// <summary>A blank prefab of that name when Resources/NAME.prefab is beside the program, else null.</summary>
        public static Object Load(string path)
        {
            // This stub only checks that the file exists and returns an empty object named by the
            // path; Unity loads the asset's saved contents from a Resources folder.
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
                return null;
            return Host.Prefab(new GameObject(path));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.pending = sceneBuildIndex; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.scene, name = Host.SceneName }; }
    }
}
