// Stand-in for the Unity engine: its object model (objects, GameObjects, components, behaviours), written from how the scripts call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool Destroyed;

        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        // a destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        private static Object Live(Object o) => o is null || o.Destroyed ? null : o;

        /// <summary>
        /// Destruction happens at once here, so the object compares equal to null on the next line
        /// of the caller. Unity delays the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (var c in go.Components.ToList()) Destroy(c);
                Engine.Objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.gameObject.Components.Remove(c);
                c.Send("OnDestroy");
            }
            o.Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject) o).Keep = true;

        // copies the GameObject with its components and returns the copy of the one passed
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (original as Component)?.gameObject ?? (GameObject) original;
            var copy = new GameObject(source.name + "(Clone)");
            copy.SetActive(source.activeSelf);
            copy.Components.Clear();
            foreach (var c in source.Components)
            {
                // The component is copied field by field, so a copy's references to other
                // components of its own object still point at the original's. Unity remaps such
                // references to the copy.
                var d = (Component) c.MemberwiseClone();
                d.gameObject = copy;
                d.Awoken = d.Started = false;
                copy.Components.Add(d);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in copy.Components.ToList()) c.Wake();
            return original is Component o ? copy.Components[source.Components.IndexOf(o)] : copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Keep;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform) Components[0];

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            if (type == typeof(MonoBehaviour))
            {
                Debug.LogError("AddComponent with MonoBehaviour is not allowed. Create a class that derives from MonoBehaviour and add it instead.");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!Components.Any(r.Type.IsInstanceOfType)) AddComponent(r.Type);
            var c = (Component) Activator.CreateInstance(type, true);
            c.gameObject = this;
            Components.Add(c);
            if (!Engine.Building) c.Wake(); // a scene's components wake once the whole scene is built
            return c;
        }
    }

    public class Component : Object
    {
        internal bool Awoken, Started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        internal void Wake()
        {
            Awoken = true;
            Send("Awake");
        }
    }

    // the stand-in composes positions with the parent's, not rotations or scales
    public class Transform : Component
    {
        public Transform parent { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Engine.Objects.SelectMany(g => g.Components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

        public static T[] FindObjectsOfTypeAll<T>() => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// This does nothing in the stub. Unity unloads assets that nothing references any more and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
