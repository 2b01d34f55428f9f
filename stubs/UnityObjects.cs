// Stand-in for the Unity engine (UnityEngine): objects, components, scripts and their messages,
// Instantiate and Destroy, invokes and coroutines. EngineLoop, the stand-in's own driver (not Unity
// API), runs the frames that the engine would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object equals null, as Unity's do.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name in this stub, whereas Unity's ToString also appends the type in
        /// parentheses, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineLoop.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineLoop.Clone(original, position, rotation);

        /// <summary>Takes effect at the end of the frame, or once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // A Transform is queued here like any object and then skipped without a word when the
            // destroy comes due, whereas Unity logs an error that the transform component may not
            // be destroyed.
            if (obj)
                EngineLoop.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub walks up to the root and keeps that whole hierarchy, whereas Unity keeps
            // only root objects, or components on them, and logs a warning when given a child.
            Transform root = go.transform;
            while (root.parent)
                root = root.parent;
            root.gameObject.keptOnLoad = true;
        }

        /// <summary>Sees components of active objects only.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found)
                            return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any tag, whereas Unity throws for a tag not defined in the project;
        /// FindGameObjectsWithTag with such a tag likewise gives an empty array here, where Unity
        /// throws.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                EngineLoop.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            // Only the first required type is read, whereas Unity's RequireComponent also adds the
            // types in m_Type1 and m_Type2.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponents<Component>().All(c => !req.m_Type0.IsInstanceOfType(c)))
                    AddComponent(req.m_Type0);
            Component added = Attach(type);
            if (added is Behaviour b && activeInHierarchy)
                b.Activate();
            return added;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (c is Behaviour b)
                EngineLoop.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Searches this object and all its children, active or not.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Children on inactive objects are included here, whereas Unity's
            // GetComponentInChildren and GetComponentsInChildren skip inactive objects unless
            // includeInactive is true.
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Every ancestor is checked, active or not, whereas Unity's GetComponentInParent
            // without includeInactive skips inactive objects.
            for (Transform t = transform; t; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();

        /// <summary>Calls the named method on every script of this object, with the argument where it takes one.
        /// The engine's part delivers trigger and collision messages this way.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is ignored without a word, whereas Unity's default
            // SendMessageOptions.RequireReceiver logs an error.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, live, started;

        /// <summary>OnEnable or OnDisable follow when it changes on an active object.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (value)
                    Activate();
                else
                    Deactivate(false);
            }
        }

        public bool isActiveAndEnabled => enabledValue && owner != null && owner.activeInHierarchy;

        internal void Activate()
        {
            if (destroyed || !owner.activeInHierarchy)
                return;
            if (!awoken)
            {
                awoken = true;
                Message("Awake");
            }
            if (enabledValue && !live && !destroyed && owner.activeInHierarchy)
            {
                live = true;
                Message("OnEnable");
            }
        }

        internal virtual void Deactivate(bool objectGoesInactive)
        {
            if (live)
            {
                live = false;
                Message("OnDisable");
            }
        }

        internal virtual void Message(string message) { }

        /// <summary>Per-frame work of the engine's own components.</summary>
        internal virtual void Tick() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void print(object message) { Debug.Log(message); }

        internal override void Message(string message)
        {
            object result = Call(message, null);
            if (message == "Start" && result is IEnumerator routine)
                StartCoroutine(routine);
        }

        internal override void Deactivate(bool objectGoesInactive)
        {
            base.Deactivate(objectGoesInactive);
            if (objectGoesInactive)
                StopAllCoroutines();
        }

        /// <summary>Calls a method found by name whatever its access; an exception is logged, as Unity does.</summary>
        internal object Call(string methodName, object argument)
        {
            MethodInfo method = Find(GetType(), methodName);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string methodName)
        {
            if (methods.TryGetValue((type, methodName), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            return methods[(type, methodName)] = found;
        }

        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new Invocation(this, methodName, Time.time + time, 0)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity throws a UnityException with this message; this stub throws
            // InvalidOperationException instead.
            if (repeatRate <= 0.00001f)
                throw new InvalidOperationException("Invoke repeat rate has to be larger than 0.00001F");
            EngineLoop.invokes.Add(new Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.target == this); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

        /// <summary>Runs to the first yield at once; an inactive object starts none.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.coroutines.Where(c => c.owner == this && c.routine == routine))
                c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines.Where(c => c.owner == this))
                c.done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        int yieldFrame;
        float resumeAt;
        object waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready =>
            !done && EngineLoop.frame > yieldFrame && Time.time >= resumeAt &&
            (waitingOn is WWW www ? www.isDone : !(waitingOn is Coroutine c) || c.done);

        internal void Advance()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            yieldFrame = EngineLoop.frame;
            resumeAt = 0;
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds wait)
                resumeAt = Time.time + wait.seconds;
            else if (waitingOn is IEnumerator nested)
                waitingOn = owner.StartCoroutine(nested);
        }
    }

    internal sealed class Invocation
    {
        internal readonly MonoBehaviour target;
        internal readonly string method;
        internal float due;
        internal readonly float rate;

        internal Invocation(MonoBehaviour target, string method, float due, float rate)
        {
            this.target = target;
            this.method = method;
            this.due = due;
            this.rate = rate;
        }
    }

    /// <summary>The stand-in's own driver, not Unity API: it runs the frames, and empties the scene for tests.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static int frame;
        internal static SceneManagement.Scene? pendingScene;
        static readonly List<Action> later = new List<Action>();

        /// <summary>Every line written through Debug and print, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Whether log lines are also printed to the console.</summary>
        public static bool Echo = true;

        internal static void Write(object message)
        {
            string line = message?.ToString() ?? "Null";
            Log.Add(line);
            if (Echo)
                Console.WriteLine(line);
        }

        /// <summary>One frame: Start for new scripts, FixedUpdate, Update, due invokes and coroutines,
        /// then pending destroys and scene loads.</summary>
        public static void Step(float dt = 0.02f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Action action in later.ToArray())
            {
                later.Remove(action);
                action();
            }

            List<Behaviour> fresh;
            while ((fresh = behaviours.Where(b => b.live && !b.started && b is MonoBehaviour).ToList()).Count > 0)
                foreach (Behaviour b in fresh)
                {
                    b.started = true;
                    b.Message("Start");
                }
            // FixedUpdate runs exactly once per Step here rather than at Unity's fixed timestep,
            // and LateUpdate is never sent.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (Behaviour b in behaviours.ToArray())
                    if (b.live && b.started)
                        b.Message(message);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live)
                    b.Tick();

            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i))
                    continue;
                if (i.rate > 0)
                    i.due += i.rate;
                else
                    invokes.Remove(i);
                if (!i.target)
                    invokes.Remove(i);
                else
                    i.target.Call(i.method, null);
            }

            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready)
                    c.Advance();
            coroutines.RemoveAll(c => c.done);

            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }

            if (pendingScene is SceneManagement.Scene scene)
            {
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent is null && !go.keptOnLoad)
                        DestroyNow(go);
                SceneManagement.SceneManager.Loaded(scene);
            }
        }

        /// <summary>What a service stand-in answers later, as its callback would come: at the next frame.</summary>
        internal static void Later(Action action) { later.Add(action); }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int n = (int)Math.Round(seconds / dt); n > 0; n--)
                Step(dt);
        }

        /// <summary>Runs frames until the condition holds, letting background work (WWW) finish; false after maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
        {
            for (float t = 0; t < maxSeconds; t += 0.02f)
            {
                if (condition())
                    return true;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>Empties the scene (with the scripts' OnDisable and OnDestroy) and the saved state, for tests.</summary>
        public static void Reset(string sceneName = "")
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            later.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Log.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SceneManagement.SceneManager.Reset(sceneName);
        }

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b)
                {
                    if (active)
                        b.Activate();
                    else
                        b.Deactivate(true);
                }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy == active)
                    Propagate(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj || obj is Transform)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyNow(c);
                objects.Remove(go);
                go.destroyed = go.transform.destroyed = true;
                go.transform.Attach(null);
                return;
            }
            if (obj is Behaviour b)
            {
                b.Deactivate(true);
                if (b.awoken)
                    b.Message("OnDestroy");
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.target == b);
            }
            ((Component)obj).gameObject.components.Remove((Component)obj);
            obj.destroyed = true;
        }

        /// <summary>Clones a GameObject with its children and components, copying the serialized fields and
        /// pointing references inside the cloned hierarchy at the clones; the copy lands at the scene root.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeInHierarchy)
                Propagate(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            map[source] = copy;
            if (!source.activeSelf)
                copy.SetActive(false);
            copy.transform.Attach(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b && !b.enabled)
                ((Behaviour)to).enabled = false;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && !(value is string) && value.GetType().IsSerializable)
            {
                object copy = Activator.CreateInstance(value.GetType());
                // Only the public fields of a [Serializable] class are copied, whereas Unity also
                // copies its private fields marked [SerializeField].
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (Serialized(f))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            // An instance of a class that lacks [Serializable] is returned as it is, so the
            // original and the clone share it, whereas Unity does not serialize such a field and
            // leaves the clone with its own initial value.
            return value;
        }
    }
}

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;
        Transform parentValue;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

        public Vector3 position
        {
            // World position here ignores the parents' scale, which Unity applies to localPosition
            // before rotating and offsetting it.
            get { return parentValue is null ? localPositionValue : parentValue.position + parentValue.rotation * localPositionValue; }
            set { localPositionValue = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position); }
        }

        public Quaternion rotation
        {
            get { return parentValue is null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This stub matches only a direct child's name, whereas Unity's Find also takes paths such
        /// as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            // Only position and rotation are restored here, whereas Unity also adjusts localScale
            // so that the world scale stays the same.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy)
                EngineLoop.Propagate(gameObject, !was);
        }

        internal void Attach(Transform p)
        {
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
        }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }
}
