// Stand-in's own driver API for the host and tests (UnityEngine is not on this machine).
// Behind it: frames, scenes, messages by reflection, object lifetimes and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> comps = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), (MethodInfo, bool)> messages = new Dictionary<(Type, string), (MethodInfo, bool)>();
        static int hold;          // > 0 while a builder or Instantiate runs: Awake/OnEnable wait
        static bool inStep;
        static int pendingScene = -1;
        static int frame;

        public static int Scene { get; private set; } = -1;

        public static void RegisterScene(int index, Action build) => builders[index] = build;

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps)
                    c.destroyed = true;
            }
            objects.Clear();
            comps.Clear();
            routines.Clear();
            doomed.Clear();
            loads.Clear();
            pendingScene = -1;
            Scene = -1;
            hold = 0;
            inStep = false;
            frame = 0;
            Time.Set(0);
            Input.Clear();
        }

        public static void Step()
        {
            inStep = true;
            frame++;
            Time.Set(frame);
            Input.Latch();
            int n = comps.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = comps[i];
                if (c.live && !c.started)
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per Step, just before Update; Unity runs it zero or
            // more times a frame on its own fixed timestep.
            Pass("FixedUpdate");
            Pass("Update");
            // Only an unfinished Coroutine or AsyncOperation holds a routine back. Any other
            // yielded object, a timed wait included, resumes it on the next Step, where Unity
            // would hold it for the wait's duration.
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.frame == frame)
                    continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
                    co.done = true;
                else if (!(co.wait is Coroutine w && !w.done) && !(co.wait is AsyncOperation op && !op.isDone))
                    Advance(co);
            }
            routines.RemoveAll(co => co.done);
            Pass("LateUpdate");
            foreach (Component c in comps.ToArray())
                if (c is Camera && c.live)
                    foreach (Component r in c.go.comps.ToArray())
                        if (r.live)
                            Call(r, "OnPreRender", null);
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].at <= Time.time + 1e-5f)
                {
                    Object o = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    DestroyNow(o);
                }
            // Loading takes a fixed number of Steps: progress rises by 0.1 a Step and stops at
            // 0.9. A load with activation allowed therefore completes on its ninth Step, unlike
            // Unity, where progress follows the real loading work.
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.frames++;
                op.progress = Math.Min(op.frames / 10f, 0.9f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    pendingScene = op.scene;
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            inStep = false;
            if (pendingScene >= 0)
                LoadNow(pendingScene);
            Compact();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n; i++)
                Step();
        }

        public static void Quit()
        {
            foreach (Component c in comps.ToArray())
                if (!c.destroyed)
                    Call(c, "OnApplicationQuit", null);
            Application.RaiseQuitting();
        }

        public static void Send(GameObject target, string message, object arg)
        {
            foreach (Component c in target.comps.ToArray())
                if (c.live)
                    Call(c, message, arg);
        }

        public static List<GameObject> Objects() => objects.FindAll(g => !g.destroyed);

        public static GameObject Find(string name)
        {
            GameObject first = null;
            foreach (GameObject g in objects)
                if (!g.destroyed && g.name == name)
                {
                    if (g.activeInHierarchy)
                        return g;
                    first ??= g;
                }
            return first;
        }

        // --- scenes ---

        internal static void LoadScene(int index)
        {
            if (inStep)
                pendingScene = index;
            else
                LoadNow(index);
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            AsyncOperation op = new AsyncOperation { scene = index };
            loads.Add(op);
            return op;
        }

        static void LoadNow(int index)
        {
            pendingScene = -1;
            if (!builders.TryGetValue(index, out Action build))
                throw new InvalidOperationException("No scene registered for index " + index);
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.keep && g.tr.parentT == null)
                    DestroyNow(g);
            Scene = index;
            hold++;
            try
            {
                build();
            }
            finally
            {
                hold--;
            }
            // Unity builds the whole scene before any Awake.
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.comps.ToArray())
                        Wake(c);
            Compact();
        }

        // --- object lifetimes ---

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            comps.Add(c);
        }

        internal static Component Add(GameObject g, Type type)
        {
            if (type == typeof(RectTransform) && !(g.tr is RectTransform))
                return SwapToRect(g);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            Wake(c);
            return c;
        }

        // A UI object's plain Transform becomes a RectTransform in place.
        static RectTransform SwapToRect(GameObject g)
        {
            Transform old = g.tr;
            RectTransform rt = new RectTransform { lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
                child.parentT = rt;
            if (old.parentT != null)
                old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.go = g;
            g.comps[0] = rt;
            g.tr = rt;
            comps.Add(rt);
            old.destroyed = true;
            return rt;
        }

        static bool IsOn(Component c) => !(c is Behaviour b) || b.enabled;

        // Awake (once) and OnEnable when the component is alive on an active object.
        static void Wake(Component c)
        {
            if (hold > 0 || c.destroyed || !c.go.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (!c.live && IsOn(c) && !c.destroyed && c.go.activeInHierarchy)
            {
                c.live = true;
                Call(c, "OnEnable", null);
            }
        }

        static void Sleep(Component c, bool stopRoutines)
        {
            if (stopRoutines)
                foreach (Coroutine co in routines)
                    if (co.owner == c)
                        co.done = true;
            if (c.live)
            {
                c.live = false;
                Call(c, "OnDisable", null);
            }
        }

        // After an active-state change somewhere above or at g: wake or sleep the subtree, parents first.
        internal static void Refresh(GameObject g)
        {
            bool on = g.activeInHierarchy;
            foreach (Component c in g.comps.ToArray())
            {
                if (on)
                    Wake(c);
                else
                    Sleep(c, true);
            }
            foreach (Transform child in g.tr.children.ToArray())
                Refresh(child.go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled)
                Wake(b);
            else
                Sleep(b, false);
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj is null)
                return;
            doomed.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = new List<GameObject>();
                Flatten(g, tree);
                foreach (GameObject t in tree)
                    foreach (Component c in t.comps.ToArray())
                        Sleep(c, true);
                foreach (GameObject t in tree)
                    foreach (Component c in t.comps.ToArray())
                        if (c.awoken && !c.destroyed)
                            Call(c, "OnDestroy", null);
                foreach (GameObject t in tree)
                {
                    t.destroyed = true;
                    foreach (Component c in t.comps)
                        c.destroyed = true;
                }
                g.tr.parentT?.children.Remove(g.tr);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform does nothing here and logs nothing; Unity refuses it too
                // but logs an error.
                if (c is Transform)
                    return;
                Sleep(c, true);
                if (c.awoken)
                    Call(c, "OnDestroy", null);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void Flatten(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform child in g.tr.children)
                Flatten(child.go, list);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
        }

        internal static IEnumerable<Component> Live()
        {
            foreach (Component c in comps)
                if (!c.destroyed)
                    yield return c;
        }

        // --- messages ---

        static void Pass(string message)
        {
            int n = comps.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = comps[i];
                if (c.live && c.started)
                    Call(c, message, null);
            }
        }

        // The method of that name (any access, inherited too) taking at most one argument; a
        // parameterless overload wins (SkeletonAnimation has Update() and Update(float)).
        static (MethodInfo, bool) Method(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out (MethodInfo, bool) found))
                return found;
            for (Type t = type; t != null && found.Item1 == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && (found.Item1 == null || m.GetParameters().Length == 0))
                        found = (m, m.GetParameters().Length == 1);
            messages[(type, name)] = found;
            return found;
        }

        static void Call(Component c, string name, object arg)
        {
            (MethodInfo m, bool takesArg) = Method(c.GetType(), name);
            if (m == null)
                return;
            object result;
            try
            {
                result = m.Invoke(c, takesArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and carries on with the frame.
                Console.Error.WriteLine(c.GetType().Name + "." + name + ": " + e.InnerException);
                return;
            }
            // Any message that returns an IEnumerator is started as a coroutine here. Unity does
            // this only for some messages, such as Start, and reports an error for a coroutine
            // Update.
            if (result is IEnumerator routine && c is MonoBehaviour mb)
                mb.StartCoroutine(routine);
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because " + owner.go.name + " is inactive");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        // Runs until the next yield; a yielded IEnumerator runs nested to its end.
        static void Advance(Coroutine co)
        {
            co.frame = frame;
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Coroutine of " + co.owner.GetType().Name + ": " + e);
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = top.Current;
                return;
            }
            co.done = true;
        }

        // --- Instantiate ---

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            // Only a GameObject or a Component can be cloned, and Instantiate of any other Object
            // throws here. Unity also copies assets such as a ScriptableObject.
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
                throw new NotSupportedException("Instantiate of " + original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy;
            hold++;
            try
            {
                copy = CopyTree(src, map, pairs);
                foreach ((Component from, Component to) in pairs)
                    CopyFields(from, to, map);
                copy.name = src.name + "(Clone)";
                Transform t = copy.tr;
                if (parent != null)
                {
                    t.parentT = parent;
                    parent.children.Add(t);
                }
                if (place)
                {
                    t.position = pos;
                    t.rotation = rot;
                }
                else if (parent == null)
                {
                    t.lp = src.tr.position;
                    t.lr = src.tr.rotation;
                }
            }
            finally
            {
                hold--;
            }
            List<GameObject> tree = new List<GameObject>();
            Flatten(copy, tree);
            foreach (GameObject g in tree)
                if (g.activeInHierarchy)
                    foreach (Component c in g.comps.ToArray())
                        Wake(c);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(src.name) { self = src.self, tag = src.tag, layer = src.layer };
            if (src.tr is RectTransform)
                SwapToRect(g);
            map[src] = g;
            foreach (Component c in src.comps)
            {
                Component n = c is Transform ? g.tr : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                    Attach(g, n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.tr.children)
            {
                Transform t = CopyTree(child.go, map, pairs).tr;
                t.parentT = g.tr;
                g.tr.children.Add(t);
            }
            return g;
        }

        static readonly HashSet<string> identity = new HashSet<string> { "id", "destroyed", "go", "awoken", "started", "live", "parentT", "children" };
        static readonly Dictionary<Type, List<FieldInfo>> copied = new Dictionary<Type, List<FieldInfo>>();

        static bool IsEngine(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("Spine"));

        // Engine types copy every field but the identity and hierarchy ones; game types only what Unity serializes.
        static List<FieldInfo> Copied(Type type)
        {
            if (copied.TryGetValue(type, out List<FieldInfo> list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool mine = t == typeof(Object) || t == typeof(Component) || t == typeof(Transform);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsEngine(t) ? !(mine && identity.Contains(f.Name)) : Serialized(f))
                        list.Add(f);
            }
            copied[type] = list;
            return list;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Copied(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                return false;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, true);
        }

        static bool Serializable(Type t, bool collection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return collection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return collection && Serializable(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
                return false;
            return IsEngine(t) || (t.IsDefined(typeof(SerializableAttribute)) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate)
                return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsValueType)
            {
                if (Copied(t).TrueForAll(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum))
                    return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, map);
                return box;
            }
            if (map.TryGetValue(v, out object done))
                return done;
            if (v is UnityEventBase e)
            {
                UnityEventBase ne = (UnityEventBase)Activator.CreateInstance(t, true);
                map[v] = ne;
                foreach (Delegate d in e.calls)
                    ne.calls.Add(d.Target is Object target && map.TryGetValue(target, out object bound)
                        ? Delegate.CreateDelegate(d.GetType(), bound, d.Method) : d);
                return ne;
            }
            if (v is Array a)
            {
                if (a.Rank != 1)
                    return v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object x in (IList)v)
                    nl.Add(CopyValue(x, map));
                return nl;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry entry in (IDictionary)v)
                    nd[CopyValue(entry.Key, map)] = CopyValue(entry.Value, map);
                return nd;
            }
            if (!IsEngine(t) && !(t.IsDefined(typeof(SerializableAttribute)) && !(t.Namespace ?? "").StartsWith("System")))
                return v;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
