// Stand-in for Unity's built-in components and assets: Camera, Collider, BoxCollider, Rigidbody
// (forces are kept, no solver), AudioSource (keeps whether it plays, no sound), Shader, Material,
// Resources (blank placeholders from stubs/Scenes.cs) and PlayerPrefs (kept in one text file).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType(typeof(Camera)) as Camera; } }
        public static Camera mainCamera { get { return main; } }
        public Ray ScreenPointToRay(Vector3 point) { return new Ray(transform.position + point, Vector3.forward); }
        public Vector3 WorldToScreenPoint(Vector3 point) { return point - transform.position; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale)); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public Vector3 relativeForce, torque;
        public void AddRelativeForce(Vector3 force) { relativeForce += force; }
        public void AddTorque(Vector3 t) { torque += t; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject g;
            if (!loaded.TryGetValue(path, out g))
            {
                var keep = Engine.building;
                Engine.building = true;
                g = loaded[path] = Scenes.Prefab(path);
                Engine.building = keep;
                if (g != null) Engine.Forget(g);
            }
            return g;
        }
    }

    public static class PlayerPrefs
    {
        static string _file = "PlayerPrefs.txt";
        static Dictionary<string, string> data;

        /// <summary>The text file the prefs live in; setting it rereads them from there.</summary>
        public static string file { get { return _file; } set { _file = value; data = null; } }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(_file) ? File.ReadAllLines(_file).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return data;
            }
        }

        public static string GetString(string key, string def = "") { string v; return Data.TryGetValue(key, out v) ? v : def; }
        public static int GetInt(string key, int def = 0) { int v; return int.TryParse(GetString(key), out v) ? v : def; }
        public static void SetString(string key, string value) { Data[key] = value.Replace("\n", " "); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void Save() { File.WriteAllLines(_file, Data.Select(p => p.Key + "=" + p.Value)); }
    }
}
