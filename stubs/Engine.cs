// Stand-in for what the Unity engine does around the scripts: the scene, the lifecycle messages, the frame
// loop, coroutines and Invoke, SendMessage, Instantiate's clone rules, scene loading and a plain box
// physics. The few public members (RegisterScene, RegisterPrefab, Reset, LoadFirstScene, Step) are
// for the host that plays the part of the engine's player; Unity itself has no need of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
        internal bool done;
    }

    public static class Engine
    {
        internal sealed class InvokeCall { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static bool building, buildingAsset;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static string pendingScene;

        /// <summary>The scene loaded last.</summary>
        public static string SceneName { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every exception a script threw; each is also printed, and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds a prefab once, outside any scene, for Resources.Load(path).</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingAsset = true;
            try { prefabs[path] = build(); }
            finally { buildingAsset = false; }
            foreach (GameObject g in prefabs[path].SelfAndDescendants(true)) Deserialize(g);
        }

        /// <summary>Forgets every object, timer and saved setting read so far, as a new start of the program would.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); contacts.Clear(); Errors.Clear();
            pendingScene = null; SceneName = null; QuitRequested = false;
            Application.dataPathOverride = persistentDataPath;
            PlayerPrefs.Reload();
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            AudioListener.pause = false;
            Input.acceleration = Vector3.zero; Input.mousePosition = Vector3.zero;
            RenderSettings.skybox = null; RenderSettings.ambientIntensity = 1;
            Social.Reset();
        }

        public static void LoadFirstScene(string name) => BuildScene(name);

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent is null).ToArray();

        /// <summary>
        /// One frame: Start, the player's input (as the UI's event system delivers it), Update, Invoke and
        /// coroutines, LateUpdate, physics, then destroys and a scene load.
        /// </summary>
        public static void Step(Action input = null)
        {
            Time.frameCount++;
            // deltaTime here is always the fixed Time.frameLength times timeScale, so every frame
            // lasts the same. In Unity it follows the real time the last frame took.
            Time.deltaTime = Time.frameLength * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            input?.Invoke();
            ForEachEnabled("Update");
            RunInvokes();
            RunCoroutines();
            ForEachEnabled("LateUpdate");
            // Collisions are found once per frame, after LateUpdate, over that frame's movement.
            // Unity runs its fixed-step physics and FixedUpdate before Update, zero or more times
            // a frame, and this stub sends no FixedUpdate at all.
            Physics();
            EndOfFrame();
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in ActiveBehaviours())
                {
                    if (mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
        }

        static void ForEachEnabled(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (call.owner) Call(call.owner, call.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.resumeFrame > Time.frameCount || c.resumeTime > Time.time || (c.waitFor != null && !c.waitFor.done)) continue;
                Advance(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            if (routine == null) { c.done = true; return c; }
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = 0;
            c.waitFor = null;
            // Only WaitForSeconds, a Coroutine and a nested IEnumerator are waited on; any other
            // yielded object resumes the routine on the next frame. Unity waits on the other yield
            // instructions it knows, such as end of frame or a fixed step.
            if (c.routine.Current is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
            else if (c.routine.Current is Coroutine inner) c.waitFor = inner;
            else if (c.routine.Current is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested, null);
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                foreach (GameObject root in Roots.Where(g => !g.keep)) DestroyNow(root);
                BuildScene(next);
            }
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
        }

        static void BuildScene(string name)
        {
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            SceneName = name;
            Debug.Log("Scene loaded: " + name);
            GameObject[] loaded = objects.Skip(first).ToArray();
            foreach (GameObject g in loaded) Deserialize(g);
            foreach (GameObject g in loaded)
                if (g.activeInHierarchy) AwakeObject(g);
        }

        static void AwakeObject(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>An object became active or inactive in the hierarchy: Awake/OnEnable or OnDisable down its tree.</summary>
        internal static void ActiveChanged(GameObject root, bool active)
        {
            if (root.isAsset || building) return;
            foreach (GameObject g in Subtree(root).ToArray())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active)
                    {
                        if (!mb.awoken) Awake(mb);
                        else if (mb.enabled) Call(mb, "OnEnable");
                    }
                    else
                    {
                        coroutines.RemoveAll(c => c.owner == mb);
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        /// <summary>The object and the descendants reached through active children only.</summary>
        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject d in Subtree(child.gameObject)) yield return d;
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = g.activeInHierarchy;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                g.transform.parent?.children.Remove(g.transform);
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
            coroutines.RemoveAll(c => c.owner is null || c.owner.destroyed);
            invokes.RemoveAll(i => i.owner is null || i.owner.destroyed);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methodCache.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            return methodCache[(type, name, argc)] = found;
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Errors.Add(e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (Exception e) { Report(e); return null; }
        }

        /// <summary>Calls a method with no parameters by name, if the component has it.</summary>
        internal static object Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            return m == null ? null : Invoke(c, m, null);
        }

        static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (to.IsEnum) return Enum.ToObject(to, value);
            return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, bool upwards)
        {
            bool received = false;
            for (GameObject g = go; g != null; g = upwards ? g.transform.parent?.gameObject : null)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    MethodInfo m = (hasValue ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0);
                    if (m == null) continue;
                    received = true;
                    object[] args = m.GetParameters().Length == 1 ? new[] { Convert(value, m.GetParameters()[0].ParameterType) } : null;
                    if (Invoke(c, m, args) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!");
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!building && clone.activeInHierarchy)
                foreach (GameObject g in clone.SelfAndDescendants(false).ToArray()) AwakeObject(g);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serialized(FieldInfo f) => (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField));

        /// <summary>As a scene or prefab file loads, a serialized array, list or string is never null.</summary>
        static void Deserialize(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f) || f.GetValue(mb) != null) continue;
                        // Only arrays, strings and List<T> fields are filled in. A null field of a
                        // [Serializable] class type stays null here, while Unity's load gives it a
                        // new instance.
                        if (f.FieldType.IsArray) f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                        else if (f.FieldType == typeof(string)) f.SetValue(mb, "");
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(f.FieldType));
                    }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other object in a serialized field, such as a [Serializable] class instance or a
            // Dictionary, is shared between clone and original here. Unity gives the clone its own
            // copy of a [Serializable] class and does not serialize a Dictionary at all.
            return v;
        }

        // ---- physics ----

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 ca = a.transform.TransformPoint(a.center), cb = b.transform.TransformPoint(b.center);
            Vector3 ea = Abs(Vector3.Scale(a.size, a.transform.lossyScale)) * 0.5f, eb = Abs(Vector3.Scale(b.size, b.transform.lossyScale)) * 0.5f;
            return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y && Math.Abs(ca.z - cb.z) < ea.z + eb.z;
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Physics()
        {
            if (Time.deltaTime <= 0) return;
            // Only enabled BoxColliders take part, and Overlap tests axis-aligned boxes built from
            // position and lossyScale, ignoring rotation. Unity collides every collider shape and
            // takes its rotation into account.
            BoxCollider[] boxes = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled).ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra is null && rb is null) || (ra != null && ra == rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra is null || ra.isKinematic) && (rb is null || rb.isKinematic)) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.id < b.id ? ((Collider)a, (Collider)b) : ((Collider)b, (Collider)a);
                    touching.Add(key);
                    bool known = contacts.ContainsKey(key);
                    contacts[key] = trigger;
                    if (trigger) messages.Add(() => Both(a, b, known ? "OnTriggerStay" : "OnTriggerEnter", false));
                    else if (!known) messages.Add(() => Both(a, b, "OnCollisionEnter", true));
                }
            foreach (var pair in contacts.Keys.Where(k => !touching.Contains(k)).ToArray())
            {
                bool trigger = contacts[pair];
                contacts.Remove(pair);
                if (trigger && Live(pair.Item1) && Live(pair.Item2)) messages.Add(() => Both(pair.Item1, pair.Item2, "OnTriggerExit", false));
            }
            foreach (Action m in messages) m();
        }

        static void Both(Collider a, Collider b, string message, bool collision)
        {
            if (!Live(a) || !Live(b)) return;
            a.gameObject.SendMessage(message, collision ? new Collision(b) : (object)b, SendMessageOptions.DontRequireReceiver);
            if (Live(a) && Live(b)) b.gameObject.SendMessage(message, collision ? new Collision(a) : (object)a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
