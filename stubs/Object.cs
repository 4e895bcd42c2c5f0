// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour):
// a destroyed object compares equal to null, Instantiate copies a whole hierarchy, Destroy waits for the
// end of the frame, and activation runs Awake, OnEnable and OnDisable as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object && this == (Object)other; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name here, while Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Clone(original, position, rotation, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Does nothing here, so DestroyAll removes such objects along with the rest, unlike Unity,
        /// where they survive loading a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components on active objects are searched, so asking for GameObject gives an
            // empty array here, unlike Unity.
            return Engine.Live().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform ownTransform;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            bool rect = components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            Engine.Register(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        // A copy made by Instantiate: no transform of its own until the copier gives it one.
        internal GameObject(string name, string tag, bool active)
        {
            this.name = name;
            this.tag = tag;
            this.active = active;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            if (component is Transform) ownTransform = (Transform)component;
            components.Add(component);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform parent = ownTransform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only, while Unity also accepts a slash-separated path.
            return Engine.Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, while Unity throws.
            return Engine.Live().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool isOn;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Engine.Refresh(owner); }
        }
    }
}
