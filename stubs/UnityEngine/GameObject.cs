// Unity stand-in (not the engine): GameObject, the holder of components, with activation and
// destruction as the engine does them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;        // a prefab: never part of the frame loop
        internal bool keptOnLoad;   // DontDestroyOnLoad
        bool m_ActiveSelf = true;

        public Transform transform { get; private set; }
        public string tag { get; set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, typeof(Transform), false) { }

        // Only the transform's kind is taken from the list: a UI object has a RectTransform.
        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), false) { }

        internal GameObject(string name, Type transformType, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tag = "Untagged";
            Attach((Component)Activator.CreateInstance(transformType, true));
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return m_ActiveSelf; } internal set { m_ActiveSelf = value; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_ActiveSelf) return false;
                Transform p = transform.parent;
                return p == null ? !asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Physics.version++;
            Engine.ActivationChanged(this, was);
        }

        public bool CompareTag(string value) { return tag == value; }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Transform) transform = (Transform)c;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) Engine.Add(b);
            if (c is Collider) Engine.colliders.Add((Collider)c);
            if (c is Rigidbody) Engine.bodies.Add((Rigidbody)c);
            Physics.version++;
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed) found.Add((T)(object)c);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                object c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) Engine.Release(b, activeInHierarchy, true);
            c.destroyed = true;
            components.Remove(c);
            Physics.version++;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            bool was = activeInHierarchy;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Release((MonoBehaviour)c, was, true);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            Physics.version++;
        }
    }
}
