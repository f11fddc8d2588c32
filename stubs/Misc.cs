// Stand-in for the Unity engine's services that the game's scripts call: PlayerPrefs (kept in a file),
// Application, Resources, Debug, Input, the render and audio settings, assets, renderers, the camera,
// colliders and rigidbodies, and the inspector attributes. Stored or printed only where Unity would draw or play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath, written on each set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string v = Uri.UnescapeDataString(f[2]);
                        values[Uri.UnescapeDataString(f[1])] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file on every set, whereas Unity keeps changes in memory and writes
            // them to disk only on Save or when the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                Uri.EscapeDataString(System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Application
    {
        /// <summary>The folder saves go to: the PERSISTENT_DATA_PATH environment variable, else ~/.local/share/racing-game.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed folder chosen by the platform, while this stub lets the host
                // redirect it through dataPathOverride or the PERSISTENT_DATA_PATH environment
                // variable.
                string path = dataPathOverride ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "racing-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        internal static string dataPathOverride;

        /// <summary>
        /// Only prints the URL; Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Unity ends the player here, while this stub only prints and raises a flag on Engine.
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        static readonly Type[] art = { typeof(Material), typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(Shader) };

        /// <summary>A prefab the host registered; else a text file under the output's Resources/; else blank art; else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                    if (File.Exists(Path.Combine(dir, path + ext)))
                        return new TextAsset(File.ReadAllText(Path.Combine(dir, path + ext))) { name = Path.GetFileName(path) };
            }
            // For art types this returns a new blank asset named after the path even when no such
            // asset exists, whereas Unity returns null for a path it cannot find.
            if (art.Contains(systemTypeInstance))
            {
                Object blank = (Object)Activator.CreateInstance(systemTypeInstance);
                blank.name = path;
                return blank;
            }
            return null;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Empty body: Unity frees the asset's memory, while this stub does nothing.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The host sets what the device would report.</summary>
    public static class Input
    {
        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public int playCount;
        /// <summary>
        /// Only counts the call; Unity starts playing the source's clip.
        /// </summary>
        public void Play() => playCount++;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
        }
        public Texture mainTexture { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool ownCopy;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; ownCopy = false; } }
        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the source's name, whereas Unity's copy gets " (Instance)"
                // appended to it.
                if (!ownCopy) { m_Material = m_Material ? new Material(m_Material) : new Material(); ownCopy = true; }
                return m_Material;
            }
            set { m_Material = value; ownCopy = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        /// <summary>A plain projection: 100 pixels a unit in the camera's plane, centred on an 800x480 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Ignores the field of view, clip planes and real screen size that Unity's projection
            // uses; for example, a point 1 unit to the right of an unrotated camera maps to x =
            // 500, y = 240.
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(400f + v.x * 100f, 240f + v.y * 100f, v.z);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
