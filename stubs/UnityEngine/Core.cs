// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, the lifecycle
// (Awake / OnEnable / OnDisable / OnDestroy, Start queued for the frame loop), Destroy, DontDestroyOnLoad,
// Find and Instantiate (a deep copy of a hierarchy, references inside it pointed at the copies).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // IsNotSerialized / TypeAttributes.Serializable: Unity's own serialization rules

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed, doomed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => id;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj)
        {
            if (!obj || obj.doomed) return;
            obj.doomed = true;
            Engine.destroyQueue.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root is marked for any object here; Unity applies DontDestroyOnLoad only to root
            // GameObjects and components on them, and warns for others.
            if (go) go.transform.root.gameObject.persistent = true;
        }

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object FindObjectOfType(System.Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(System.Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) list.Add(go);
                    foreach (Component c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            return list.ToArray();
        }

        // ---- Instantiate: structure first (nothing wakes), then serialized fields, then placement and Awake.
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new System.ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Any other Object, such as a ScriptableObject, throws here; Unity's Instantiate
            // copies those too.
            if (src == null) throw new System.ArgumentException("Only GameObjects and components are instantiated here.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component sc) CopyComponent(sc, (Component)kv.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform, st = src.transform;
            t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.lossyScale;
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            Engine.Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.comps)
                if (!c.destroyed && !(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (Transform child in src.transform.kids)
                CopyTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        static void CopyComponent(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Behaviour b) ((Behaviour)d).en = b.en;
            CopyFields(s, d, map, 0);
        }

        static readonly Dictionary<System.Type, FieldInfo[]> fieldCache = new Dictionary<System.Type, FieldInfo[]>();

        // Engine types (namespace UnityEngine*) copy every field not marked [NonSerialized]; other
        // types copy what Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        static FieldInfo[] SerializedFields(System.Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static readonly object Skip = new object();

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(s.GetType()))
            {
                object v = CopyValue(f.GetValue(s), map, depth);
                if (v != Skip) f.SetValue(d, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the copy; Unity's serializer turns a null string, array,
            // List or [Serializable] class field into an empty or default one.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            System.Type t = v.GetType();
            // A decimal value is copied here; Unity does not serialize decimal fields, so its copy
            // keeps the value the new instance starts with.
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            if (depth > 10) return Skip;
            if (t.IsArray)
            {
                var a = (System.Array)v;
                if (a.Rank != 1) return Skip;
                var r = System.Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) r.SetValue(e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)System.Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); r.Add(c == Skip ? null : c); }
                return r;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(System.Delegate).IsAssignableFrom(t) && t.Namespace != "System" && t.Namespace?.StartsWith("System.") != true)
            {
                object r = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) == null
                    ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : System.Activator.CreateInstance(t, true);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true, prefab, persistent;
        /// <summary>
        /// Any string is taken as a tag here; Unity throws when the tag is not defined in the Tag
        /// Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        internal GameObject(string name, bool rect, bool active)
        {
            this.name = name;
            activeSelfFlag = active;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => Live;

        // Active through its parents, not being destroyed, and not part of a prefab.
        internal bool Live
        {
            get
            {
                GameObject g = this;
                while (true)
                {
                    if (!g.activeSelfFlag || g.doomed || g.destroyed) return false;
                    Transform p = g.tr.par;
                    if (p == null) return !g.prefab;
                    g = p.go;
                }
            }
        }
        internal bool ActiveChain
        {
            get { for (Transform t = tr; t != null; t = t.par) if (!t.go.activeSelfFlag || t.go.doomed) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(System.Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) { EnsureRect(); return tr; }
            Component c = AddRaw(type);
            if (c is MonoBehaviour mb && Live) Engine.Wake(mb);
            return c;
        }
        internal Component AddRaw(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            c.Added();
            return c;
        }
        internal void EnsureRect()
        {
            if (tr is RectTransform) return;
            var r = new RectTransform { go = this, lp = tr.lp, lr = tr.lr, ls = tr.ls, par = tr.par, kids = tr.kids };
            if (tr.par != null) tr.par.kids[tr.par.kids.IndexOf(tr)] = r;
            foreach (Transform k in r.kids) k.par = r;
            comps[comps.IndexOf(tr)] = r;
            tr.destroyed = true;
            tr = r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(System.Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (!c.destroyed && c is T x) list.Add(x);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(tr, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.go.ActiveChain) return;
            foreach (Component c in t.go.comps) if (!c.destroyed && c is T x) list.Add(x);
            foreach (Transform k in t.kids) Collect(k, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched here too; Unity's GetComponentInParent() without
            // includeInactive returns only components on active GameObjects.
            for (Transform t = tr; t != null; t = t.par)
                foreach (Component c in t.go.comps) if (!c.destroyed && c is T x) return x;
            return default;
        }

        public static GameObject Find(string name)
        {
            // The name is matched whole here, so "Parent/Child" finds nothing, while Unity's Find
            // follows such a path down the hierarchy.
            foreach (GameObject g in Engine.objects) if (g.name == name && g.Live) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject g in Engine.objects) if (g.tag == tag && g.Live) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        internal virtual void Added() { }    // attached to its GameObject (also for Instantiate copies)
        internal virtual void Removed() { }  // destroyed
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (this is MonoBehaviour mb) Engine.SyncEnabled(mb); }
        }
        public bool isActiveAndEnabled => en && go.Live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on, listed;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + System.Math.Max(0f, time) });

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)] public sealed class SerializeField : System.Attribute { }
    [System.AttributeUsage(System.AttributeTargets.Field)] public sealed class HideInInspector : System.Attribute { }
    /// <summary>
    /// The header, range and tooltip arguments are dropped here; Unity derives these attributes
    /// from PropertyAttribute and keeps the arguments in public fields (header, min and max,
    /// tooltip) for the Inspector.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    [System.AttributeUsage(System.AttributeTargets.Field)] public sealed class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
    [System.AttributeUsage(System.AttributeTargets.Field)] public class TooltipAttribute : System.Attribute { public TooltipAttribute(string tooltip) { } }
}
