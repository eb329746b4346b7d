// Stands in for Unity's Component: something attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // A plain field: game code still holding a destroyed component can read it.
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? null : owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string t)
        {
            return owner.tag == t;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }
    }
}
