// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the player loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> pendingDestroy = new List<Object>();
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        /// <summary>As in Unity, the object goes at the end of the current frame.</summary>
        public static void Destroy(Object obj) { if (obj != null) pendingDestroy.Add(obj); }

        /// <summary>Deep-copies a GameObject: its children and components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, since any other Object fails this cast;
            // Unity's Instantiate also clones a component together with its GameObject, or an
            // asset such as a material.
            GameObject g = GameObject.Clone((GameObject)(Object)original, null);
            g.name = original.name + "(Clone)";
            return (T)(Object)g;
        }

        /// <summary>The live components of type T on active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in GameObject.scene)
                if (g.activeInHierarchy) foreach (Component c in g.components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        internal static void DestroyPending()
        {
            if (pendingDestroy.Count == 0) return;
            foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
            pendingDestroy.Clear();
            GameObject.scene.RemoveAll(g => g.destroyed);
        }

        // As Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// This is reference equality only, so a destroyed object's Equals(null) is false here,
        /// whereas Unity's Equals, like its ==, treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        readonly bool inScene;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        /// <summary>inScene is false for the templates that Resources loads from prefabs.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = (Transform)Attach(new Transform());
            if (inScene) scene.Add(this);
        }

        /// <summary>Activating wakes the scripts that now become active, as Unity does.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && inScene) foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) PlayerLoop.Awake(b);
        }

        public T AddComponent<T>() where T : Component => (T)Attach((Component)Activator.CreateInstance(typeof(T), true));

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>Depth first, the object itself first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T t) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour b) PlayerLoop.Add(b);
            return c;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            Transform t = g.transform, s = source.transform;
            t.SetParent(parent, false);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            // Each copied script is attached, and woken if active, before the object's later
            // components and its children exist; Unity runs Awake only once the whole copy is
            // built.
            foreach (Component c in source.components) if (!(c is Transform)) g.Attach(c.Copy());
            foreach (Transform child in s.children) Clone(child.gameObject, t);
            return g;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            transform.SetParent(null, false);
            Sweep();
        }

        void Sweep()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Sweep();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            // This is a shallow copy: fields still point at the source's objects, even those
            // inside the copied hierarchy, which Unity would redirect to their copies.
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }

        internal override void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    /// <summary>
    /// The player loop: each call is one frame of 1/60 s. Start runs once on every enabled script of
    /// an active object before any Update of that frame, then Update, in the order they were added.
    /// Awake runs when a script is added to an active object, or when its object becomes active.
    /// </summary>
    public static class PlayerLoop
    {
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Add(MonoBehaviour b)
        {
            scripts.Add(b);
            if (b.gameObject.activeInHierarchy) Awake(b);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        /// <summary>
        /// Only Awake, Start and Update are ever sent, so OnEnable, OnDisable, OnDestroy,
        /// LateUpdate and FixedUpdate never run here, unlike in Unity.
        /// </summary>
        public static void RunFrame()
        {
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            MonoBehaviour[] frame = scripts.ToArray();
            foreach (MonoBehaviour b in frame)
                if (!b.started && Runs(b)) { Awake(b); b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in frame)
                if (b.started && Runs(b)) Send(b, "Update");
            Input.EndFrame();
            Object.DestroyPending();
            scripts.RemoveAll(b => b.destroyed);
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }
}
