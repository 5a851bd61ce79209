// Stand-in for Unity's Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's scene objects with plain .NET objects. A GameObject owns a component list
    /// whose first entry is its Transform, and transforms link parents, children and the engine's
    /// roots.
    /// </summary>
    public class Object
    {
        public string name;

        [NonSerialized] internal bool destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Unlike Unity's Equals, this gives false for a destroyed object compared with null; only
        /// == and != treat it as null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject go = Instantiate(original, parent);
            go.transform.position = position;
            // This sets the local rotation, so a parent's rotation is not taken out, unlike Unity,
            // which treats the given rotation as the world one.
            go.transform.localRotation = rotation;
            return go;
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' values; references inside it point at the
        /// copies. Button listeners added at run time are not copied, as in Unity.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.Attach(parent);
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, original.transform is RectTransform, false);
            go.activeSelf = original.activeSelf;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Skip(1))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (var child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        /// <summary>The engine's components keep all their values; a script keeps its public fields.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType)
                        || !(f.IsPublic || t.Assembly == typeof(Object).Assembly))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object copy))
                    {
                        value = copy;
                    }
                    // The value is stored as it is, so a list or array stays shared and its items
                    // still point at the originals. Private script fields marked SerializeField
                    // are skipped. Unity, by contrast, copies serialized collections with their
                    // references remapped, and copies such fields.
                    f.SetValue(to, value);
                }
            }
        }

        /// <summary>Carried out at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool inScene)
        {
            this.name = name;
            AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
            if (inScene)
            {
                transform.Attach(null);
            }
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            c.OnAttach();
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        internal virtual void OnAttach() { }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object itself and its children, depth first, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> list)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children)
            {
                Collect(child, list);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTrans;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>World position: the parent's position plus the local one.</summary>
        public Vector3 position
        {
            // A parent's rotation and scale do not act on the local offset here, unlike Unity,
            // where they turn and stretch it.
            get { return parentTrans == null ? localPosition : parentTrans.position + localPosition; }
            set { localPosition = parentTrans == null ? value : value - parentTrans.position; }
        }

        public Transform parent => parentTrans;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Attach(p);
            position = world;
        }

        internal void Attach(Transform p)
        {
            (parentTrans == null ? Engine.roots : parentTrans.children).Remove(this);
            parentTrans = p;
            (p == null ? Engine.roots : p.children).Add(this);
        }

        public void SetAsLastSibling() => Attach(parentTrans);

        /// <summary>Each step of "a/b" is a direct child, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            localRotation = q * localRotation;
        }
    }

    /// <summary>Every object loaded from a prefab has one. Unity's default size is 100 x 100.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
