// Stand-in of the Unity-style engine: only the types and members that the plug-in calls,
// doing just enough (a scene tree of GameObjects and components) for the plug-in to run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual Object Clone(Transform parent) => (Object)MemberwiseClone();

        /// <summary>
        /// Destroy acts at once here and, given a component, removes its whole GameObject from the
        /// scene; Unity waits until the end of the frame and removes only that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            go.destroyed = true;
            go.transform.parent = null;
            GameObject.roots.Remove(go);
        }

        public static Object Instantiate(Object original) => original.Clone(null);
        /// <summary>
        /// Given a component, this copies only that component and ignores parent, whereas Unity
        /// copies the component's whole GameObject under parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)original.Clone(parent);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool activeSelf = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<RectTransform>();
            if (inScene) roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(r => r.Tree());

        public static GameObject Find(string name) => All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal override Object Clone(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => (Component)c.Clone(null)).ToList();
            foreach (Component c in copy.components) c.gameObject = copy;
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            copy.transform.parent = parent;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// position is simply localPosition and ignores parents, unlike Unity's world-space
        /// position.
        /// </summary>
        public Vector3 position { get => localPosition; set => localPosition = value; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else GameObject.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays = true) => parent = p;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Euler stores the raw x, y, z angles instead of building a rotation as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.1 s per step, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime = 0.1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class Font : Object { }
    public class AudioClip : Object { public byte[] data; }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here, unlike Unity, which gives null for an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color;
        public Material() { }
        public Material(Shader shader) { name = shader.name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// Returns the shared material itself and creates one only when it is null; Unity's getter
        /// hands back a per-renderer copy.
        /// </summary>
        public Material material { get => sharedMaterial ??= new Material(); set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine($"AudioSource.Play: clip {clip?.name} loop {loop} volume {volume}");
        }

        public void Stop()
        {
            Console.WriteLine($"AudioSource.Stop: clip {clip?.name} loop {loop} volume {volume}");
        }
    }

    public enum AudioType { MPEG }
    public enum KeyCode { None, T }
    public enum TextAnchor { UpperCenter, LowerLeft }
    public enum HorizontalWrapMode { Wrap }
    public enum VerticalWrapMode { Truncate }
}

namespace UnityEngine.Networking { internal class Placeholder { } }
