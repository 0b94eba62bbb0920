// A stand-in for the Unity engine: its object tree and its loop (Awake, Start, Update, LateUpdate,
// coroutines), kept as plain bookkeeping. Engine holds the stand-in's own entry points for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive { get { return !destroyed; } }

        public static implicit operator bool(Object o) { return (object)o != null && o.Alive; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            // References into the cloned tree point at the clone's own parts.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                        else if (value is Object[] array)
                        {
                            Array mapped = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                            for (int i = 0; i < array.Length; i++)
                                mapped.SetValue(array[i] != null && map.ContainsKey(array[i]) ? map[array[i]] : array[i], i);
                            f.SetValue(c, mapped);
                        }
                    }
            copy.name = source.name + "(Clone)";
            copy.transform.parent = null;
            Engine.roots.Add(copy);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            Engine.Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            // Every field is copied here, non-serialized ones included, and any reference that is
            // not a Unity object, such as a list, is shared by original and copy. Unity copies
            // only serialized fields, and copies them by value.
            GameObject copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = source.components.Select(c =>
            {
                Component k = (Component)c.MemberwiseClone();
                k.awoken = k.started = false;
                map[c] = k;
                return k;
            }).ToList();
            copy.transform = (Transform)map[source.transform];
            copy.transform.children = source.transform.children.Select(t => Copy(t.gameObject, map).transform).ToList();
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, with no OnDisable or OnDestroy sent. Unity's Destroy
        /// waits until the end of the current frame's update loop and sends those messages.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Engine.roots.Remove(go);
                go.Destroyed();
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity; activating only runs Awake on
        /// scripts not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        /// <summary>
        /// A path without a slash matches only root objects here, while Unity's Find searches the
        /// whole hierarchy for an active object of that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = Engine.roots.FirstOrDefault(g => g.name == parts[0] && g.activeSelf);
            Transform found = root == null || parts.Length == 1 ? root?.transform : root.transform.FindChild(parts[1]);
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        internal void Destroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Destroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        internal override bool Alive { get { return !destroyed && gameObject.Alive; } }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
            Engine.routines.Add(r);
            // A coroutine started during Update steps again in the same frame here, because Frame
            // copies the routine list after Update. Unity resumes a yield return null only in the
            // next frame.
            r.Step();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Quaternion rotation = Quaternion.identity;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>The parent's position plus localPosition: no parent rotation or scale.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent == null) Engine.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) Engine.roots.Add(gameObject);
            else parent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Wake(gameObject);
        }

        public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchorMin, anchorMax, pivot;
    }

    /// <summary>The stand-in's own entry points for the host that plays the engine's part; not Unity's.</summary>
    public static class Engine
    {
        /// <summary>The builder of each scene, by build index; a scene without one loads empty.</summary>
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static List<GameObject> roots = new List<GameObject>();
        public static bool quit;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool loading;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;

            public void Step()
            {
                if (steps.MoveNext()) wait = steps.Current is WaitForSeconds w ? w.seconds : 0;
                else routines.Remove(this);
            }
        }

        /// <summary>Takes a GameObject built by the host out of the scene, to be instantiated later.</summary>
        public static void Prefab(GameObject go) { roots.Remove(go); }

        /// <summary>A key goes down for the next frame; held keeps it down until it is released.</summary>
        public static void Key(KeyCode key, bool? hold)
        {
            if (hold != false) down.Add(key);
            if (hold == true) held.Add(key);
            if (hold == false) held.Remove(key);
        }

        internal static void Load(int index)
        {
            foreach (GameObject go in roots) go.Destroyed();
            roots.Clear();
            routines.Clear();
            loading = true;
            if (scenes.ContainsKey(index)) scenes[index]();
            loading = false;
            foreach (GameObject go in roots.ToList()) Wake(go);
        }

        internal static void Wake(GameObject go)
        {
            Transform root = go.transform;
            while (root.parent != null) root = root.parent;
            if (loading || !go.activeInHierarchy || !roots.Contains(root.gameObject)) return;
            WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToList().Where(c => !c.awoken))
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
        public static void Frame(float seconds)
        {
            // Frame sends no FixedUpdate, unlike Unity's player loop.
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in roots.ToList()) Collect(go, all);
            foreach (MonoBehaviour b in all.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in all.Where(b => Runs(b) && b.started)) Call(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if ((r.wait -= Time.deltaTime) <= 0.0001f) r.Step();
            }
            foreach (MonoBehaviour b in all.Where(b => Runs(b) && b.started)) Call(b, "LateUpdate");
            down.Clear();
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static void Collect(GameObject go, List<MonoBehaviour> all)
        {
            if (!go.activeSelf) return;
            all.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }

        /// <summary>
        /// Calls the method of that name on each script of the object, as SendMessage does; a text
        /// argument is read as the parameter's type.
        /// </summary>
        public static void Send(GameObject go, string method, object arg = null)
        {
            // A method that no script has is skipped silently here, whereas Unity's SendMessage by
            // default logs an error when there is no receiver.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, method, arg);
        }

        static void Call(Component c, string method, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
                methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(c, ps.Length == 0 ? null : new[] { arg is string s ? Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture) : arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
