// Stand-in for the engine's player loop: lifecycle messages, the frame, coroutines, destroys, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame: Start, FixedUpdate, triggers, Update, coroutines, LateUpdate, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            Time.Advance();
            StartPending();
            // FixedUpdate goes out exactly once per Frame call, unlike Unity, which runs it zero
            // or more times per frame to keep a fixed time step.
            foreach (Behaviour b in Running()) Send(b, "FixedUpdate");
            Physics2D.Step();
            StartPending();
            foreach (Behaviour b in Running()) Send(b, "Update");
            StepCoroutines(false);
            foreach (Behaviour b in Running()) Send(b, "LateUpdate");
            // OnGUI is sent once per frame here, unlike Unity, which can call it several times per
            // frame, once for each GUI event.
            foreach (Behaviour b in Running()) Send(b, "OnGUI");
            StepCoroutines(true);
            foreach (var d in pendingDestroys.Where(d => d.at <= Time.time).ToArray()) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            coroutines.RemoveAll(c => c.done || c.stopped);
            if (pendingScene != null) SceneManager.Load();
        }

        /// <summary>The enabled behaviours of active objects that have had their Start.</summary>
        static List<Behaviour> Running() => Awake().Where(b => b.started).ToList();

        static IEnumerable<Behaviour> Awake() => live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>()
            .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();

        /// <summary>Start runs once, before a behaviour's first FixedUpdate or Update.</summary>
        static void StartPending()
        {
            foreach (Behaviour b in Awake()) if (!b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0)
                    ?? t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method (Awake, Update, OnTriggerEnter2D...) if the component's class has one.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) || (type.Namespace != null && (type.Namespace.StartsWith("UnityEngine.UI") || type.Namespace == "TMPro")))
                MakeRect(go);
            if (type == typeof(RectTransform)) return go.transform;
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            // Unity's AddComponent leaves reference fields null and creates no child objects; this
            // stub fills them in.
            if (c is MonoBehaviour && type.Assembly != typeof(Engine).Assembly) FillSerializedFields(c);
            if (go.activeInHierarchy) Awaken(c);
            return c;
        }

        static void MakeRect(GameObject go)
        {
            if (go.transform is RectTransform) return;
            Transform old = go.transform;
            RectTransform r = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.gameObject = go;
            go.components[go.components.IndexOf(old)] = r;
            go.transform = r;
            r.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (Transform child in old.children) { child.parentT = r; r.children.Add(child); }
        }

        static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Plays the scene's part: engine-typed serialized fields still null get a child object carrying that component, or a blank asset.</summary>
        static void FillSerializedFields(Component c)
        {
            foreach (FieldInfo f in AllFields(c.GetType()).Where(IsSerialized))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.Assembly != typeof(Engine).Assembly || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract && t != typeof(Component)) continue;
                else if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) f.SetValue(c, Activator.CreateInstance(t, true));
                else
                {
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    f.SetValue(c, t == typeof(GameObject) ? child : (object)child.AddComponent(t == typeof(Component) ? typeof(Transform) : t));
                }
            }
        }

        static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive) { if (!c.awoken) Awaken(c); else if (c is Behaviour b && b.enabled) Send(c, "OnEnable"); }
                else
                {
                    if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
                    foreach (Coroutine co in coroutines) if (co.owner == c) co.stopped = true;
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object obj, float at) => pendingDestroys.Add((obj, at));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) Detach(c, wasActive);
                go.transform.parentT?.children.Remove(go.transform);
                go.destroyed = true;
                live.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) { Detach(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Detach(Component c, bool wasActive)
        {
            if (c.awoken && wasActive && c is Behaviour b && b.enabled) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            foreach (Coroutine co in coroutines) if (co.owner == c) co.stopped = true;
            c.destroyed = true;
        }

        internal static void DestroyScene()
        {
            foreach (GameObject go in live.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToArray()) DestroyNow(go);
            foreach (var d in pendingDestroys.Where(d => d.obj.destroyed).ToArray()) pendingDestroys.Remove(d);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.stopped) continue;
                if ((c.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
                if (!Ready(c.waitingOn)) continue;
                Step(c);
            }
        }

        static bool Ready(object w)
        {
            switch (w)
            {
                case float until: return Time.time >= until;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done || other.stopped;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                if (c.owner.destroyed) { c.stopped = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.stopped = true; return; }
                if (c.stopped) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is WWW)) { c.stack.Push(nested); continue; }
                c.waitingOn = y is WaitForSeconds w ? Time.time + w.seconds : y;
                return;
            }
            c.done = true;
        }

        internal static IEnumerator Invoker(MonoBehaviour owner, string method, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            MethodInfo m = FindMethod(owner.GetType(), method);
            do
            {
                if (owner.isActiveAndEnabled || repeat < 0) m?.Invoke(owner, null);
                if (repeat < 0) yield break;
                yield return new WaitForSeconds(repeat);
            } while (true);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component, such as a material or
            // clip, comes back as the same instance, unlike Unity's Instantiate, which returns a
            // new copy.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var pair in map) if (pair.Value is Component to && !(to is Transform) && to.gameObject.activeInHierarchy) Awaken(to);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            if (source.transform is RectTransform rs)
            {
                MakeRect(copy);
                RectTransform rc = (RectTransform)copy.transform;
                rc.anchoredPosition = rs.anchoredPosition; rc.sizeDelta = rs.sizeDelta; rc.anchorMin = rs.anchorMin; rc.anchorMax = rs.anchorMax; rc.pivot = rs.pivot;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(n);
                    map[c] = n;
                }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            foreach (FieldInfo f in AllFields(from.GetType()))
            {
                if (f.IsInitOnly || !(engineType || IsSerialized(f))) continue;
                // UnityEvent fields keep whatever the new component's constructor gave them,
                // unlike Unity, which copies their serialized persistent listeners to the clone.
                if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
