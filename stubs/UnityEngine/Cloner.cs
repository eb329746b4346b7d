// Stands in for Unity's Instantiate copying: deep-copies a GameObject tree (all fields of all components)
// and re-points references inside the tree to the copies; assets get a plain copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A GameObject or component: copies the whole tree (under parent, keeping local values), returns the matching copy.
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object asset = original.CopyShallow();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = CloneTree(root, parent);
            return (Object)map[original];
        }

        static Dictionary<object, object> CloneTree(GameObject root, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> originals = new List<GameObject>();
            Gather(root, originals);

            // 1. Bare copies of every object and component (fields filled in step 2).
            foreach (GameObject o in originals)
            {
                GameObject g = new GameObject(o.name, false);
                g.tag = o.tag;
                g.SetActiveQuiet(o.activeSelf);
                map[o] = g;
                foreach (Component c in o.components)
                {
                    Component copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                    map[c] = copy;
                    g.components.Add(copy);
                }
            }

            // 2. Copy the components' fields, re-pointing references inside the tree.
            foreach (GameObject o in originals)
            {
                foreach (Component c in o.components)
                {
                    Component copy = (Component)map[c];
                    CopyFields(c, copy, map);
                    copy.destroyed = false;
                    if (copy is MonoBehaviour mb) mb.awoken = mb.onEnableCalled = mb.started = false;
                }
            }

            GameObject result = (GameObject)map[root];
            result.name = root.name + "(Clone)";
            if (root.isPrefab) result.SetActiveQuiet(true);

            // 3. Hang the copy under its parent.
            Transform rt = result.transform;
            rt.parentTransform = parent;
            if (parent != null) parent.children.Add(rt);

            // 4. Register in creation order, then bring to life.
            foreach (GameObject o in originals)
            {
                GameObject g = (GameObject)map[o];
                EngineLoop.Register(g);
                foreach (Component c in g.components)
                    EngineLoop.Register(c);
            }
            if (result.activeInHierarchy) EngineLoop.Activate(result);
            return map;
        }

        static void Gather(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
                Gather(child.gameObject, list);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every field of each class up the chain is copied, private and unserialized ones too.
            // Unity's Instantiate copies only serialized fields, so in Unity the clone's other
            // fields keep their initializer values.
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // Unity's rules, roughly: scene/asset references re-pointed when inside the tree, arrays and lists
        // copied, plain serializable game classes copied; anything else (dictionaries of services, delegates) shared.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            Type type = v.GetType();
            if (v is Object) return v;
            if (type.IsValueType) return v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                if (a.Rank != 1) return copy;
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (object item in (IList)v)
                    list.Add(CopyValue(item, map));
                return list;
            }
            // Dictionaries are deep-copied here. Unity does not serialize dictionaries, so in
            // Unity the clone's dictionary field would not carry these entries.
            if (v is IDictionary d && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                map[v] = dict;
                foreach (DictionaryEntry e in d)
                    dict[e.Key] = CopyValue(e.Value, map);
                return dict;
            }
            if (v is Delegate || type.Assembly == typeof(object).Assembly || type.Namespace != null && type.Namespace.StartsWith("System"))
                return v;
            // An instance of a class without [Serializable] is shared with the clone here. Unity
            // does not serialize such a field, so its Instantiate would not hand this value to the
            // copy.
            if (!Attribute.IsDefined(type, typeof(SerializableAttribute))) return v;
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            map[v] = obj;
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
