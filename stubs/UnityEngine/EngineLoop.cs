// Stands in for Unity's player loop: the public frame driver for the host and tests, and the engine's
// registry of live objects, lifecycle messages, coroutines, and deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Live scene objects (GameObjects and components) in creation order.
        static readonly List<Object> objects = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<Object, float>> pendingDestroys = new List<Tuple<Object, float>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static bool removedSome;
        internal static bool buildingPrefab;

        // Exceptions thrown by game code during lifecycle calls and coroutines (also printed, as Unity logs them).
        public static readonly List<Exception> Errors = new List<Exception>();

        // Runs one frame: Time advances, pending Starts, Update, coroutines, LateUpdate, deferred destroys, then the one-frame input is cleared.
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.frameCount++;
            // Time moves by the deltaTime argument rather than by the real time that passed, as it
            // would in Unity, so the caller sets each frame's length.
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime * 0.8f + Time.deltaTime * 0.2f;
            Time.time += Time.deltaTime;

            // Only Start, Update and LateUpdate are sent each frame; unlike Unity, there is no
            // FixedUpdate step.
            List<MonoBehaviour> snapshot = Behaviours();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Send(mb, "Update");

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime && (c.waitFor == null || c.waitFor.done))
                    Step(c);
            coroutines.RemoveAll(c => c.done);

            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Send(mb, "LateUpdate");

            RunDestroys();
            Input.EndFrame();
        }

        // Marks a tree built by the host as an asset: no lifecycle, not found, not updated; Instantiate copies it.
        // Build it between BeginPrefab() and MakePrefab() so its components never wake (else Awake already ran).
        public static GameObject MakePrefab(GameObject root)
        {
            buildingPrefab = false;
            MarkPrefab(root);
            root.SetActiveQuiet(true);
            if (root.transform.parent != null)
            {
                root.transform.parent.children.Remove(root.transform);
                root.transform.parentTransform = null;
            }
            return root;
        }

        // From now until MakePrefab, new GameObjects are prefab assets from birth (no Awake/OnEnable).
        public static void BeginPrefab()
        {
            buildingPrefab = true;
        }

        // Destroys every live object (OnDisable/OnDestroy run) and clears engine state: a fresh scene, Time at 0.
        public static void Reset()
        {
            buildingPrefab = false;
            foreach (Object o in objects.ToArray())
                if (o is GameObject go && !go.destroyed && go.transform.parent == null)
                    DestroyNow(go);
            foreach (Object o in objects.ToArray())
                if (!o.destroyed) DestroyNow(o);
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Errors.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.smoothDeltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
        }

        // Live objects of a type (on active GameObjects), in creation order.
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (Object o in objects.ToArray())
            {
                if (o.destroyed || !type.IsInstanceOfType(o)) continue;
                GameObject go = o is Component c ? c.gameObject : (GameObject)o;
                if (go.activeInHierarchy) yield return o;
            }
        }

        internal static void Register(Object o)
        {
            objects.Add(o);
        }

        internal static void Unregister(Object o)
        {
            objects.Remove(o);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Object o in objects)
                if (o is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        // ---- lifecycle ----

        // A component comes to life on an active object: Awake, then OnEnable if enabled.
        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            Awaken(mb);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        // The object became active in the hierarchy: wake its tree (objects active in the hierarchy only).
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                Awaken(c);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        // The object became inactive in the hierarchy: OnDisable in its tree, coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                objects.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    mb.awoken = mb.onEnableCalled = mb.started = false;
                }
            }
            foreach (Transform child in go.transform.children)
                MarkPrefab(child.gameObject);
        }

        // Calls a message method by its Unity name (private or public, declared anywhere in the class chain).
        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            object result = Call(mb, m, null, message);
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        static object Call(object target, MethodInfo m, object[] args, string what)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target.GetType().Name + "." + what);
                return null;
            }
        }

        static void Report(Exception e, string where)
        {
            Errors.Add(e);
            Console.Error.WriteLine("[engine] exception in " + where + ": " + e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy || !mb.gameObject.IsLive || mb.destroyed)
            {
                Console.Error.WriteLine("[engine] coroutine not started: '" + mb.gameObject.name + "' is inactive");
                return null;
            }
            Coroutine c = new Coroutine(mb, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield and decides when it resumes.
        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, c.owner.GetType().Name + " coroutine");
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                // Any other yielded value, null included, resumes on the next frame, unlike Unity,
                // where for example WaitForEndOfFrame resumes at the end of the same frame.
                c.resumeFrame = Time.frameCount + 1;
                c.resumeTime = 0f;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                else if (y is Coroutine other && !other.done) c.waitFor = other;
                return;
            }
            c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(Tuple.Create(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            // OnDestroy may destroy more: keep going until nothing due is left.
            while (true)
            {
                var due = pendingDestroys.FindAll(d => d.Item2 <= Time.time);
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(d => d.Item2 <= Time.time);
                foreach (var d in due)
                    if (!d.Item1.destroyed) DestroyNow(d.Item1);
            }
            if (removedSome)
            {
                objects.RemoveAll(o => o.destroyed);
                removedSome = false;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
            removedSome = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken && go.IsLive) Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
        }
    }
}
