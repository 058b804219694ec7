// Stand-in for Unity's player loop: object lifecycle, messages, coroutines, Invoke, Instantiate, Destroy
// and scene loads. Not a Unity type: the host drives frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Length of one frame in unscaled seconds.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// Builds the named scene's objects, as Unity loads them from a scene file.
        /// </summary>
        public static Action<string> SceneBuilder;

        /// <summary>
        /// Exceptions thrown by game code during a frame, as Unity's console would show them.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();

        internal static event Action<float> LateTick;
        internal static event Action OnReset;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<Behaviour> tickers = new List<Behaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Behaviour> built = new List<Behaviour>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static bool building;
        static string pendingScene;
        static long invokeSequence;

        internal static readonly List<string> buildList = new List<string> { "Intro", "MainTitle" };
        internal static string activeScene = "";
        internal static double time;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        struct Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public long sequence;
        }

        /// <summary>
        /// Forgets every object, timer, pref and tween, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            updaters.Clear();
            tickers.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroyQueue.Clear();
            built.Clear();
            loads.Clear();
            keysDown.Clear();
            keysNext.Clear();
            Errors.Clear();
            pendingScene = null;
            activeScene = "";
            time = 0;
            frameCount = 0;
            timeScale = 1f;
            PlayerPrefs.DeleteAll();
            // The seed is fixed, so every run after Reset draws the same random sequence, whereas
            // Unity seeds its generator differently on each start.
            Random.InitState(20190101);
            QualitySettings.SetQualityLevel(0);
            OnReset?.Invoke();
        }

        /// <summary>
        /// Loads scene 0 of the build list at once.
        /// </summary>
        public static void Boot()
        {
            Load(buildList[0]);
        }

        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        /// <summary>
        /// Plays frames until the given scaled-or-not seconds of frame time have passed.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, Invoke, engine components, tweens, then the
        /// end-of-frame destroys and scene loads.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame advances time by exactly FrameTime times timeScale, for example 1/60 s at
            // timeScale 0.5, whereas Unity's frame length follows real elapsed time.
            time += FrameTime * timeScale;
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();

            MonoBehaviour[] starting = startQueue.ToArray();
            startQueue.Clear();
            foreach (MonoBehaviour mb in starting)
            {
                if (!mb.destroyed && mb.onEnabled && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start", true);
                }
            }

            foreach (MonoBehaviour mb in updaters.ToArray())
            {
                if (!mb.destroyed && mb.started && mb.onEnabled)
                {
                    Send(mb, "Update", false);
                }
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready;
                if (c.waitFor != null)
                {
                    ready = c.waitFor.done;
                }
                else if (c.waitOperation != null)
                {
                    ready = c.waitOperation.done;
                }
                else if (c.waitUntil >= 0)
                {
                    ready = time + 1e-6 >= c.waitUntil;
                }
                else
                {
                    ready = frameCount >= c.resumeFrame;
                }
                if (ready)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            invocations.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.sequence.CompareTo(b.sequence));
            while (invocations.Count > 0 && invocations[0].at <= time + 1e-6)
            {
                Invocation inv = invocations[0];
                invocations.RemoveAt(0);
                if (!inv.owner.destroyed)
                {
                    Send(inv.owner, inv.method, false);
                }
            }

            float dt = Time.deltaTime;
            foreach (Behaviour b in tickers.ToArray())
            {
                if (!b.destroyed && b.onEnabled)
                {
                    try
                    {
                        ((ITickable)b).Tick(dt);
                    }
                    catch (Exception e)
                    {
                        Error(e);
                    }
                }
            }
            // Frame itself sends no LateUpdate or FixedUpdate to scripts, though Unity's loop
            // calls both.
            LateTick?.Invoke(dt);

            EndOfFrame();
        }

        static void EndOfFrame()
        {
            ProcessDestroys();
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Load progress is simulated: it climbs 0.3 a frame and holds at 0.9 until
                // allowSceneActivation is set, rather than following real loading work as in
                // Unity.
                op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
                if (op.progressValue >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Load(op.sceneName);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            keysDown.Clear();
            objects.RemoveAll(o => o.destroyed);
            updaters.RemoveAll(c => c.destroyed);
            tickers.RemoveAll(c => c.destroyed);
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = name;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }

        static void Load(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null && !go.persistent)
                {
                    DestroyNow(go);
                }
            }
            activeScene = name;
            built.Clear();
            building = true;
            try
            {
                SceneBuilder(name);
            }
            finally
            {
                building = false;
            }
            foreach (Behaviour b in built.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Activate(b);
                }
            }
            built.Clear();
            ProcessDestroys();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// Every live object, inactive ones included, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return Objects();
        }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed)
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Every live object of the type on an active GameObject, in creation order.
        /// </summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && FindMethod(c.GetType(), "Update") != null)
            {
                updaters.Add(mb);
            }
            if (c is ITickable)
            {
                tickers.Add((Behaviour)c);
            }
            if (c is Behaviour b)
            {
                if (building)
                {
                    built.Add(b);
                }
                else if (c.gameObject.activeInHierarchy)
                {
                    Activate(b);
                }
            }
        }

        static void Activate(Behaviour b)
        {
            if (b.destroyed || building)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour awake)
                {
                    Send(awake, "Awake", false);
                }
            }
            if (!b.destroyed && b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnEnable", false);
                    if (!mb.started)
                    {
                        startQueue.Add(mb);
                    }
                }
            }
        }

        static void Deactivate(Behaviour b, bool stopCoroutines)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                b.OnEngineDisable();
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnDisable", false);
                }
            }
            if (stopCoroutines && b is MonoBehaviour owner)
            {
                StopCoroutines(owner, null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b, false);
            }
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable through the part of the hierarchy whose active state
        /// changed.
        /// </summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (building || now == wasActive)
            {
                return;
            }
            Visit(go, now);
        }

        static void Visit(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    if (active)
                    {
                        Activate(b);
                    }
                    else
                    {
                        Deactivate(b, true);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfValue && !child.destroyed)
                {
                    Visit(child.gameObject, active);
                }
            }
        }

        internal static void MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rect = new RectTransform();
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.parentValue = old.parentValue;
            if (old.parentValue != null)
            {
                List<Transform> siblings = old.parentValue.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children = old.children;
            foreach (Transform child in rect.children)
            {
                child.parentValue = rect;
            }
            rect.gameObject = go;
            go.components[0] = rect;
            old.destroyed = true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>
        /// Calls a message by name on the most derived type that declares it; a returned
        /// IEnumerator runs as a coroutine when asked.
        /// </summary>
        internal static void Send(MonoBehaviour target, string name, bool coroutine)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, null);
                if (coroutine && result is IEnumerator routine)
                {
                    StartCoroutine(target, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
        }

        internal static void Error(Exception e)
        {
            Errors.Add(e.ToString());
            Console.Error.WriteLine("error: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A start on an inactive or destroyed owner quietly returns null, whereas Unity logs
            // an error when the GameObject is inactive.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy || routine == null)
            {
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            object current;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
                current = c.routine.Current;
            }
            catch (Exception e)
            {
                c.done = true;
                Error(e);
                return;
            }
            c.waitUntil = -1;
            c.waitFor = null;
            c.waitOperation = null;
            // A yielded value matched by none of the cases below, null included, resumes on the
            // next frame, whereas Unity gives other yield instructions, such as WaitForEndOfFrame,
            // their own timing.
            c.resumeFrame = frameCount + 1;
            if (current is WaitForSeconds wait)
            {
                c.waitUntil = time + wait.seconds;
            }
            else if (current is Coroutine other)
            {
                c.waitFor = other;
            }
            else if (current is IEnumerator nested)
            {
                c.waitFor = StartCoroutine(c.owner, nested);
            }
            else if (current is AsyncOperation op)
            {
                c.waitOperation = op;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && (routine == null || c.routine == routine))
                {
                    c.done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = time + delay, sequence = invokeSequence++ });
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                destroyQueue.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued)
                {
                    if (o is GameObject go)
                    {
                        DestroyNow(go);
                    }
                    else if (o is Component c && !c.destroyed)
                    {
                        if (c is Behaviour b)
                        {
                            Deactivate(b, true);
                        }
                        // No OnDestroy message is sent when a component or object is destroyed,
                        // unlike Unity.
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Visit(go, false);
            }
            if (go.transform.parentValue != null)
            {
                go.transform.parentValue.children.Remove(go.transform);
            }
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Copies a whole hierarchy: each component field by field as Unity serializes it, with
        /// references inside the copied hierarchy pointing at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject root = CloneObject(source, null, map, copies);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            root.transform.m_LocalPosition = source.transform.position;
            root.transform.m_LocalRotation = source.transform.rotation;
            foreach (Component c in copies)
            {
                Added(c);
            }
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            Transform t = (Transform)Activator.CreateInstance(source.transform.GetType());
            GameObject copy = new GameObject(source.name, t);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.activeSelfValue = source.activeSelfValue;
            t.parentValue = parent;
            if (parent != null)
            {
                parent.children.Add(t);
            }
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObject(child.gameObject, t, map, copies);
            }
            return copy;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found))
            {
                return found;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG."));
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            found = list.ToArray();
            fields[type] = found;
            return found;
        }

        /// <summary>
        /// Serialized lists, arrays, events, strings and serializable classes start empty rather
        /// than null, as Unity's inspector leaves them.
        /// </summary>
        internal static void InitSerialized(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || t.IsValueType || depth > 6)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (IsSerializableClass(t) && !t.IsAbstract))
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                    if (!(value is IList) && !(value is Events.UnityEventBase))
                    {
                        InitSerialized(value, depth + 1);
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = CopyValue(f.GetValue(from), map, out bool keep);
                if (keep)
                {
                    f.SetValue(to, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, out bool keep)
        {
            keep = true;
            if (value == null || value is string)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum)
            {
                return value;
            }
            if (value is Events.UnityEventBase unityEvent)
            {
                return unityEvent.CloneWith(target => target is Object obj && map.TryGetValue(obj, out Object m) ? m : target);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, out _), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, out _));
                }
                return list;
            }
            if (t.IsValueType)
            {
                object copy = memberwiseClone.Invoke(value, null);
                CopyFields(value, copy, map);
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            keep = false;
            return null;
        }
    }
}
