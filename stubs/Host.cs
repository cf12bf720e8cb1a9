// Stand-in for the game engine's player loop: the scene in play, one frame of its messages, circle
// contacts and timers. The host (example/) builds scenes, feeds input and steps frames through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene in play and the frame that runs it.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();

        private class Timer
        {
            public Object owner;
            public float left;
            public Action due;
        }

        private static readonly List<Timer> invokes = new List<Timer>();
        private static readonly List<Timer> destroys = new List<Timer>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        // Objects destroyed while a contact is told: both sides hear of it first.
        private static List<GameObject> held;

        /// <summary>
        /// The scene's objects in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>
        /// The scene's first component of the type, if any.
        /// </summary>
        public static T Find<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault(c => !c.Destroyed);
        }

        /// <summary>
        /// Sets a field by name, private ones too, as a scene file would.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        /// <summary>
        /// Runs one frame of dt seconds.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledDeltaTime = dt;
            Awaken();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.started && b.Runnable)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Physics();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.started && b.Runnable)
                {
                    b.Send("Update");
                }
            }
            Tick(invokes);
            Tick(destroys);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.Destroyed);
            Input.Clear();
        }

        /// <summary>
        /// Awake, then OnEnable, for each component not yet awake whose object is active.
        /// </summary>
        internal static void Awaken()
        {
            foreach (Component c in components.ToList())
            {
                if (!c.awoken && !c.Destroyed && c.gameObject.activeInHierarchy)
                {
                    c.awoken = true;
                    if (c is MonoBehaviour b)
                    {
                        b.Send("Awake");
                        b.Sync();
                    }
                }
            }
        }

        internal static void Refresh()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Sync();
            }
        }

        private static bool Live(Component c)
        {
            return !c.Destroyed && c.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Moves the bodies, then tells both sides of each contact between circles.
        /// </summary>
        private static void Physics()
        {
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(Live).ToList())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider2D> colliders = components.OfType<Collider2D>().Where(Live).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    float reach = a.radius + b.radius;
                    if (a.gameObject == b.gameObject || !Live(a) || !Live(b)
                        || (a.transform.position - b.transform.position).sqrMagnitude > reach * reach)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    held = new List<GameObject>();
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first)
                        {
                            Tell(a, "OnTriggerEnter2D", b);
                            Tell(b, "OnTriggerEnter2D", a);
                        }
                        Tell(a, "OnTriggerStay2D", b);
                        Tell(b, "OnTriggerStay2D", a);
                    }
                    else if (first)
                    {
                        Tell(a, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Tell(b, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                    List<GameObject> doomed = held;
                    held = null;
                    doomed.ForEach(Destroy);
                }
            }
            touching = now;
        }

        /// <summary>
        /// A contact reaches every behaviour of the object, enabled or not.
        /// </summary>
        private static void Tell(Component to, string message, object other)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.Destroyed)
                {
                    b.Send(message, other);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Timer { owner = owner, left = time, due = () => owner.Send(method) });
        }

        internal static void DestroyLater(GameObject obj, float time)
        {
            destroys.Add(new Timer { owner = obj, left = time, due = () => Destroy(obj) });
        }

        private static void Tick(List<Timer> timers)
        {
            foreach (Timer t in timers.ToList())
            {
                t.left -= Time.deltaTime;
                if (t.owner == null || t.left <= 0f)
                {
                    timers.Remove(t);
                    if (t.owner != null)
                    {
                        t.due();
                    }
                }
            }
        }

        /// <summary>
        /// The object and its children read as null at once and leave at the end of the frame.
        /// </summary>
        internal static void Destroy(GameObject obj)
        {
            if (held != null)
            {
                held.Add(obj);
                return;
            }
            obj.destroyed = true;
            foreach (GameObject child in objects.Where(o => ReferenceEquals(o.transform.parent, obj.transform)).ToList())
            {
                Destroy(child);
            }
        }

        /// <summary>
        /// Destroys every object of the scene in play, at once.
        /// </summary>
        internal static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            components.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
        }
    }
}
