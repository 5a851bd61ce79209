// Stand-in for the Unity engine's own part, written for this project: the scene, the frame loop and
// the input that the player (stubs/Player) and the tests hand it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Transform> roots = new List<Transform>();

        private class PendingDestroy
        {
            public Object target;
            public float delay, age;
            public bool fresh = true;
        }

        private static List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// One frame: Start for new scripts, Update, then tweens, the destroys that are due and 2D
        /// collisions, which (like Unity's next physics step) no longer see what was destroyed.
        /// </summary>
        public static void Frame()
        {
            float dt = Time.deltaTime;
            var behaviours = Scene().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.Where(Live))
            {
                Send(b, "Update");
            }
            DG.Tweening.Tweener.Step(dt);
            foreach (var d in destroys.ToList())
            {
                if (d.fresh)
                {
                    d.fresh = false;
                }
                else
                {
                    d.age += dt;
                }
                // A zero delay ends the object in the same frame it was asked for, after Update
                // and tweens, much as Unity ends it at frame end. A positive delay starts counting
                // only from the next frame.
                if (d.age >= d.delay - 1e-4f)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            Collide();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Destroys everything in the scene at once.</summary>
        public static void Clear()
        {
            foreach (var root in roots.ToList())
            {
                DestroyNow(root.gameObject);
            }
            destroys.Clear();
            touching.Clear();
            DG.Tweening.Tweener.all.Clear();
            EventSystem.current.currentSelectedGameObject = null;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                destroys.Add(new PendingDestroy { target = obj, delay = delay });
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        Send(b, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
                (go.transform.parent == null ? roots : go.transform.parent.children).Remove(go.transform);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        private static bool Live(Behaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Active objects in the scene, depth first in child order.</summary>
        private static IEnumerable<Transform> Scene() => roots.ToList().SelectMany(Active);

        private static IEnumerable<Transform> Active(Transform t)
        {
            if (!t.gameObject.activeSelf)
            {
                return Enumerable.Empty<Transform>();
            }
            return new[] { t }.Concat(t.children.ToList().SelectMany(Active));
        }

        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message such as Start by name, private ones too; one with parameters is not a message.</summary>
        private static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                var types = args.Select(a => a.GetType()).ToArray();
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                messages[(b.GetType(), message)] = m;
            }
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Each pair of colliders whose rectangles begin to overlap gets OnCollisionEnter2D on both objects.</summary>
        private static void Collide()
        {
            // Unlike Unity, no Rigidbody2D is needed. Each box is the RectTransform's sizeDelta
            // centred on its world position, not the collider's own size, and scale and rotation
            // are ignored.
            var colliders = Scene().Select(t => t.GetComponent<BoxCollider2D>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!Overlap(pair.Item1.transform, pair.Item2.transform))
                    {
                        continue;
                    }
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        foreach (var b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().Concat(
                            pair.Item2.gameObject.components.OfType<MonoBehaviour>()).ToList())
                        {
                            Send(b, "OnCollisionEnter2D", new Collision2D());
                        }
                    }
                }
            }
            touching = now;
        }

        private static bool Overlap(Transform a, Transform b)
        {
            Vector2 sa = ((RectTransform)a).sizeDelta, sb = ((RectTransform)b).sizeDelta;
            Vector3 pa = a.position, pb = b.position;
            return Math.Abs(pa.x - pb.x) < (sa.x + sb.x) / 2 && Math.Abs(pa.y - pb.y) < (sa.y + sb.y) / 2;
        }

        private static Transform UIRoot() => roots.FirstOrDefault(r => r.GetComponent<Canvas>() != null);

        /// <summary>Active objects below the UI root with their paths, "(Clone)" left out.</summary>
        private static IEnumerable<(string path, GameObject go)> Paths()
        {
            Transform root = UIRoot();
            if (root == null)
            {
                return Enumerable.Empty<(string, GameObject)>();
            }
            return Active(root).Skip(1).Select(t =>
            {
                var names = new List<string>();
                for (Transform p = t; p != root; p = p.parent)
                {
                    names.Insert(0, p.gameObject.name.Replace("(Clone)", ""));
                }
                return (string.Join("/", names), t.gameObject);
            });
        }

        /// <summary>The one active object whose path below the UI root ends with the given path.</summary>
        public static GameObject Find(string path)
        {
            var found = Paths().Where(p => p.path == path || p.path.EndsWith("/" + path)).ToList();
            if (found.Count != 1)
            {
                throw new ArgumentException(found.Count == 0 ? $"no active object fits {path}" : $"{found.Count} objects fit {path}");
            }
            return found[0].go;
        }

        /// <summary>Only an active object's Button: it becomes the selected object, then onClick runs.</summary>
        public static void Click(string path)
        {
            GameObject go = Find(path);
            Button button = go.GetComponent<Button>() ?? throw new ArgumentException($"{path} has no Button");
            EventSystem.current.currentSelectedGameObject = go;
            // onClick runs with no check of interactable, unlike a real click in Unity, which a
            // non-interactable Button ignores.
            button.onClick.Invoke();
        }

        /// <summary>Begin, drag and end go to the nearest handler on the object or its parents.</summary>
        public static void Drag(string path, float x, float y)
        {
            GameObject go = Find(path);
            var start = new PointerEventData { position = go.transform.position };
            var end = new PointerEventData { position = new Vector2(x, y) };
            // The whole drag is sent at once, with no pointer-down, raycast or intermediate moves.
            // OnDrag gets only the end point, once.
            Handler<IBeginDragHandler>(go)?.OnBeginDrag(start);
            Handler<IDragHandler>(go)?.OnDrag(end);
            Handler<IEndDragHandler>(go)?.OnEndDrag(end);
        }

        public static void Press(string path) => Pointer<IPointerDownHandler>(path, (h, e) => h.OnPointerDown(e));

        public static void Release(string path) => Pointer<IPointerUpHandler>(path, (h, e) => h.OnPointerUp(e));

        public static void Leave(string path) => Pointer<IPointerExitHandler>(path, (h, e) => h.OnPointerExit(e));

        private static void Pointer<T>(string path, Action<T, PointerEventData> send)
        {
            GameObject go = Find(path);
            T handler = Handler<T>(go);
            if (handler != null)
            {
                send(handler, new PointerEventData { position = go.transform.position });
            }
        }

        private static T Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T h = t.GetComponent<T>();
                if (h != null)
                {
                    return h;
                }
            }
            return default;
        }

        public static void Type(string path, string text)
        {
            InputField input = Find(path).GetComponent<InputField>() ?? throw new ArgumentException($"{path} has no InputField");
            input.text = text;
        }

        /// <summary>A line for each active object below the UI root: its path, what it shows and its world position.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var (path, go) in Paths())
            {
                sb.Append(path);
                Text text = go.GetComponent<Text>();
                Image image = go.GetComponent<Image>();
                Slider slider = go.GetComponent<Slider>();
                InputField input = go.GetComponent<InputField>();
                if (text != null)
                {
                    sb.Append(" \"").Append(text.text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
                }
                if (image != null && image.sprite != null)
                {
                    sb.Append(" [").Append(image.sprite.name).Append(']');
                }
                if (slider != null)
                {
                    sb.Append(" value=").Append(slider.value);
                }
                if (input != null)
                {
                    sb.Append(" input=\"").Append(input.text).Append('"');
                }
                Vector3 p = go.transform.position;
                sb.Append($" ({p.x:0.#}, {p.y:0.#})").AppendLine();
            }
            return sb.ToString();
        }
    }
}
