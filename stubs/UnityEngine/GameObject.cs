// Stands in for Unity's GameObject: a named node holding a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares text. Unity throws
        /// when a tag that is not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        // Engine use: a bare object (Instantiate builds and registers copies itself).
        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (!register) return;
            isPrefab = EngineLoop.buildingPrefab;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!isPrefab)
            {
                EngineLoop.Register(this);
                EngineLoop.Register(t);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal bool IsLive
        {
            get { return !isPrefab && !destroyed; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now && IsLive)
            {
                if (now) EngineLoop.Activate(this);
                else EngineLoop.Deactivate(this);
            }
        }

        // Engine use: set the flag without lifecycle calls.
        internal void SetActiveQuiet(bool value)
        {
            active = value;
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
                return ReplaceTransform(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (IsLive)
            {
                EngineLoop.Register(c);
                if (activeInHierarchy) EngineLoop.Awaken(c);
            }
            return c;
        }

        // Unity turns a Transform into a RectTransform when a UI component asks for one.
        Component ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type == typeof(Transform) || old is RectTransform) return old;
            RectTransform rt = new RectTransform();
            rt.gameObject = this;
            old.CopyTo(rt);
            components[0] = rt;
            if (IsLive)
            {
                EngineLoop.Unregister(old);
                EngineLoop.Register(rt);
            }
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }
}
