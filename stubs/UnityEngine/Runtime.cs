// Stands in for the game engine's player loop: messages found by name, frames, coroutines, Invoke
// timers, destroys, scene loads and copies of objects. EngineHost is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string loadedLevel = "", levelToLoad;
        internal static bool building;
        internal static int frame;
        internal static double time;
        internal static float deltaTime = 1f / 60f;
        static bool inFrame, inEndOfFrame;

        internal static List<GameObject> Live()
        {
            return objects.FindAll(go => !go.destroyed && !go.IsPrefab && go.activeInHierarchy);
        }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            return m;
        }

        // Calls a message on a behaviour whatever its access; one that returns IEnumerator runs as a coroutine.
        // A method that takes more arguments than the message carries does not take it.
        internal static bool Send(Component c, string name, params object[] args)
        {
            MonoBehaviour b = c as MonoBehaviour;
            MethodInfo m = b == null ? null : Method(c.GetType(), name);
            if (m == null || m.GetParameters().Length > args.Length) return false;
            try
            {
                IEnumerator routine = m.Invoke(c, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
            return true;
        }

        // Sends the message to every component of the object; true when one of them takes it.
        internal static bool SendAll(GameObject go, string name, params object[] args)
        {
            return go.components.ToArray().Count(c => Send(c, name, args)) > 0;
        }

        static void Log(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        // Awake once the object is first active, then OnEnable or OnDisable as the behaviour comes and goes.
        internal static void Check(MonoBehaviour b)
        {
            if (building || b.destroyed || b.gameObject.IsPrefab) return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool live = b.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
            if (live == b.live) return;
            b.live = live;
            Send(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) Check(b);
            }
            if (!go.activeInHierarchy) Halt(go);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        // An inactive object runs no coroutines and no Invoke timers.
        internal static void Halt(GameObject go)
        {
            foreach (Component c in go.components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                StopCoroutines(b);
                invokes.RemoveAll(i => i.owner == b);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.FindAll(c => c.owner == owner))
            {
                c.finished = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (c.finished) return;
            if (!more)
            {
                c.finished = true;
                coroutines.Remove(c);
                foreach (Coroutine waiting in coroutines.FindAll(w => w.waiting == c)) Step(waiting);
                return;
            }
            c.waiting = c.routine.Current;
            c.resumeFrame = c.waiting is WaitForEndOfFrame && inFrame && !inEndOfFrame ? frame : frame + 1;
            WaitForSeconds wait = c.waiting as WaitForSeconds;
            if (wait != null) c.resumeTime = time + wait.seconds;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waiting is WaitForEndOfFrame) return endOfFrame && c.resumeFrame <= frame;
            if (endOfFrame) return false;
            if (c.waiting is WaitForSeconds) return time + 1e-6 >= c.resumeTime;
            if (c.waiting is Coroutine) return ((Coroutine)c.waiting).finished;
            // Any WWW counts as done at the next check, where Unity waits for its download to
            // finish.
            if (c.waiting is WWW) return true;
            return c.resumeFrame <= frame;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.finished && Ready(c, endOfFrame)) Step(c);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Frame()
        {
            frame++;
            time += deltaTime;
            inFrame = true;
            // Physics moves once per frame by the frame's length, where Unity runs fixed steps of
            // fixedDeltaTime and sends FixedUpdate before each; no FixedUpdate is sent here.
            Physics2D.Step(deltaTime);
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.live || b.started || b.destroyed) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && b.started && !b.destroyed) Send(b, "Update");
            // No LateUpdate is sent after Update, unlike Unity.
            Resume(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > time + 1e-6 || !invokes.Remove(i)) continue;
                Send(i.owner, i.method);
            }
            inEndOfFrame = true;
            Resume(true);
            inEndOfFrame = false;
            foreach (GameObject go in toDestroy.ToArray()) DestroyNow(go);
            toDestroy.Clear();
            if (levelToLoad != null) LoadLevel();
            inFrame = false;
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !b.awoken) continue;
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            Halt(go);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        // Every scene object not kept by DontDestroyOnLoad goes, then the host builds the new scene.
        internal static void LoadLevel()
        {
            string name = levelToLoad;
            levelToLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transform.parent != null || go.kept) continue;
                if (go.prefab) objects.RemoveAll(o => o.transform.root == go.transform);
                else DestroyNow(go);
            }
            loadedLevel = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        // A copy of the object and its children, with the public fields of each component copied and
        // references into the original's own hierarchy pointed into the copy.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(original, map);
            building = wasBuilding;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Only public fields are copied, where Unity's Instantiate also copies private
                // fields marked SerializeField.
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                Behaviour b = pair.Key as Behaviour;
                if (b != null) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
            }
            copy.name = original.name + "(Clone)";
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            // Only the local position is copied; rotation and scale are not, unlike Unity's
            // Instantiate.
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if ((object)o != null && map.TryGetValue(o, out mapped)) return mapped;
            Array array = value as Array;
            // Values that are neither Objects nor arrays of them, such as lists, come back as the
            // same reference, so the copy shares them with the original, where Unity gives the
            // copy its own serialized lists.
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool finished;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// The host's side of the engine, for the example and the tests only: scenes, prefabs, frames,
    /// touches and the random seed.
    /// </summary>
    public static class EngineHost
    {
        public static float FrameLength { get { return Runtime.deltaTime; } set { Runtime.deltaTime = value; } }

        public static void AddScene(string name, Action build) { Runtime.scenes[name] = build; }

        public static void LoadScene(string name)
        {
            Runtime.levelToLoad = name;
            Runtime.LoadLevel();
        }

        // A template outside the scene: it gets no messages and no Find finds it; Instantiate copies it in.
        public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

        public static void Frame() { Runtime.Frame(); }

        public static void SetTouch(Vector2 point, TouchPhase phase)
        {
            Input.touches = new[] { new Touch { position = point, phase = phase } };
            Input.mousePosition = point;
        }

        public static void ClearTouches() { Input.touches = new Touch[0]; }
        public static void Seed(int seed) { Random.generator = new System.Random(seed); }
        public static List<GameObject> Objects { get { return Runtime.objects.FindAll(go => !go.destroyed && !go.IsPrefab); } }
        public static IDictionary<string, object> Prefs { get { return PlayerPrefs.prefs; } }
        public static bool Message(GameObject go, string method) { return Runtime.SendAll(go, method); }

        // Everything goes, kept objects too, with the saved preferences and the signed-in local player.
        public static void Reset()
        {
            foreach (GameObject go in Runtime.objects.ToArray())
                if (go.transform.parent == null && !go.prefab) Runtime.DestroyNow(go);
            Runtime.objects.Clear();
            Runtime.toDestroy.Clear();
            Runtime.invokes.Clear();
            Runtime.levelToLoad = null;
            PlayerPrefs.DeleteAll();
            Social.localUser.authenticated = false;
            Social.scores.Clear();
            ClearTouches();
        }
    }
}
