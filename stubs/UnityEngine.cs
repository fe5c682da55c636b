// Stand-in for the Unity engine, not the engine: only what the game's scripts call, and the engine's own
// part with a scene (objects and components, Awake, OnEnable and OnDisable, one frame's Update) that the
// start and the tests need. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Every object not yet destroyed.
        static readonly List<Object> live = new List<Object>();

        public string name;

        public Object()
        {
            live.Add(this);
        }

        public static implicit operator bool(Object o) => o != null && live.Contains(o);

        /// <summary>
        /// In this stub it gives a new, empty object named with (Clone) and copies no components,
        /// unlike Unity, which clones the original together with its components and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => new GameObject(original.name + "(Clone)");

        /// <summary>
        /// In this stub it takes effect at once and sends no OnDisable or OnDestroy, unlike Unity,
        /// which destroys at the end of the frame and sends both.
        /// </summary>
        public static void Destroy(Object o) => live.Remove(o);

        internal static List<T> Live<T>() => live.OfType<T>().ToList();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        bool awake;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The engine finds its messages by name.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        internal void Enable(bool enabled)
        {
            if (enabled && !awake)
            {
                awake = true;
                Send("Awake");
            }
            Send(enabled ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Component
    {
        // One frame: Update on every live behaviour whose object is active.
        public static void RunFrame()
        {
            foreach (var behaviour in Live<MonoBehaviour>())
                if (behaviour.gameObject.activeSelf)
                    behaviour.Send("Update");
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
                component.Enable(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            foreach (var component in components)
                component.Enable(value);
        }

        public static GameObject Find(string name) => Live<GameObject>().FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);

        /// <summary>
        /// In this stub it prints the raw floats, unlike Unity, which formats each channel to three
        /// decimals.
        /// </summary>
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    // Every live asset counts as under a Resources folder.
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object => Object.Live<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
