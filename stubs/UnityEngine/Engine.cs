// Stand-in for the Unity engine's object model and player loop: a plain host with no renderer and
// no physics, which sends the engine's messages to the game's scripts by name.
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
        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            if (x is null) return y is null || y.destroyed;
            if (y is null) return x.destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Takes effect at once, and no OnDestroy is sent. A single component is removed with
            // no message at all. In Unity the object goes at the end of the frame, and its scripts
            // get OnDisable and OnDestroy.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static GameObject Instantiate(GameObject original) { return GameObject.Clone(original, original.transform.position, original.transform.rotation); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return GameObject.Clone(original, position, rotation); }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept, asset, active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        // Like the engine, a RectTransform among the types makes the object a UI object.
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            all.Add(this);
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            List<GameObject> tree = Tree().ToList();
            List<GameObject> before = tree.Where(g => g.activeInHierarchy).ToList();
            active = value;
            foreach (GameObject g in tree)
                if (before.Contains(g) != g.activeInHierarchy) g.Notify(g.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
        }

        void Notify(bool on)
        {
            foreach (Component c in components.ToList())
            {
                if (on) Wake(c);
                else { Host.Send(c, "OnDisable"); Host.routines.RemoveAll(r => r.owner == c); }
            }
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Host.Send(c, "Awake"); }
            if (!(c is Behaviour b) || b.enabled) Host.Send(c, "OnEnable");
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t) transform = t;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        // Host: an engine message (trigger, collision, animation event, click) sent by name.
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped silently; Unity's default SendMessage logs
            // an error when no script on the object has it.
            foreach (Component c in components.ToList()) Host.Send(c, methodName, value);
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy) SetActive(false);
            foreach (GameObject g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                all.Remove(g);
            }
            transform.parent = null;
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in copy.Tree().Where(g => g.activeInHierarchy).ToList()) g.Notify(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, active = original.active };
            g.components.Clear();
            map[original] = g;
            foreach (Component c in original.components)
            {
                Component k = c.Copy();
                k.awoken = k.started = false;
                g.Attach(k);
                map[c] = k;
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, map).transform.parent = g.transform;
            return g;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        /// <summary>
        /// A shallow copy: a clone shares lists, arrays and other reference fields that are not
        /// engine objects with its original, whereas Unity's Instantiate gives the clone its own
        /// copies of serialized fields.
        /// </summary>
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable; Unity sends these
        /// when a script's enabled flag changes on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(co);
            Host.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Find(GetType(), methodName, false).Invoke(this, null));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Positions add up along the parents; rotation and the parents' scale leave them alone.
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // localPosition is kept, so the world position moves with the new parent; Unity's
                // parent setter keeps the world position and changes the local one instead.
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override Component Copy()
        {
            var t = (Transform)base.Copy();
            t.parentTransform = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    // A centred pivot: rect starts at minus half the size.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    // Host: the engine's part that the game's scripts never call.
    public static class Host
    {
        internal static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // Makes an object a prefab: an asset outside the scene, copied by Instantiate.
        public static GameObject Prefab(string name, params Type[] types)
        {
            var g = new GameObject(name) { asset = true };
            foreach (Type type in types) g.AddComponent(type);
            return g;
        }

        // A new launch of the game: no objects, no coroutines, clock and time scale reset, empty records.
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(g => g.DestroyTree());
            routines.Clear();
            Time.time = Time.deltaTime = Time.realtime = 0;
            Time.timeScale = 1;
            Application.openedURLs.Clear();
            Application.quitRequested = false;
            Social.reports.Clear();
            Advertisements.Advertisement.shown.Clear();
        }

        // Runs one frame: Start where it is due, Update, then the coroutines that may go on.
        public static void Frame(float seconds = 1f / 60)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += seconds;
            // FixedUpdate and LateUpdate are never sent here, though Unity's frame sends both to
            // the scripts that have them.
            List<MonoBehaviour> live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour m in live)
                if (Runs(m) && !m.started) { m.started = true; Send(m, "Start"); }
            foreach (MonoBehaviour m in live)
                if (Runs(m) && m.started) Send(m, "Update");
            foreach (Coroutine co in routines.ToList())
                if (routines.Contains(co) && Time.frameCount > co.frame && Time.time >= co.until) Step(co);
            Time.frameCount++;
        }

        public static void Frames(int count, float seconds = 1f / 60)
        {
            for (int i = 0; i < count; i++) Frame(seconds);
        }

        static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        internal static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.routine.MoveNext()) { routines.Remove(co); return; }
            co.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds, including a nested IEnumerator or a
            // Coroutine, waits just one frame; Unity waits for a yielded coroutine to finish.
            co.until = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
            var all = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1));
            found = all.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? all.FirstOrDefault();
            return methods[(type, name, withArgument)] = found;
        }

        internal static void Send(Component c, string name, object value = null)
        {
            MethodInfo m = Find(c.GetType(), name, value != null);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
        }
    }
}
