// Stand-in for the game engine's object model, written for this game's scripts: objects, their
// components and behaviours. Nothing is drawn; see Host.cs for the frame that runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field that the scene sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    /// <summary>
    /// Base of everything the scripts hold; a destroyed one reads as null.
    /// </summary>
    public class Object
    {
        public string name;

        internal virtual bool Destroyed { get { return false; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation, parent);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Copies the object and each of its components, field values as they are, into the scene, and
        /// wakes the copy before it is returned.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            // Only the object's own components are copied, not its children, and fields that point
            // into the original still point there. Unity clones the whole hierarchy and redirects
            // such references to the copy.
            foreach (Component c in original.components)
            {
                copy.Add(c.Copy());
            }
            Host.Awaken();
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // In this stub the object reads as null at once. In Unity a destroyed object still
            // compares unequal to null until the end of the frame.
            Host.Destroy(obj);
        }

        public static void Destroy(GameObject obj, float t)
        {
            Host.DestroyLater(obj, t);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool destroyed;
        private bool active = true;
        private readonly Transform place;

        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            place = new Transform();
            place.gameObject = this;
            if (inScene)
            {
                Host.objects.Add(this);
            }
        }

        /// <summary>
        /// For the host: an object kept out of the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        internal override bool Destroyed { get { return destroyed; } }

        public Transform transform { get { return place; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Host.Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Add(c);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                Host.components.Add(c);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            // The Transform is not in this list, so GetComponent<Transform>() gives null in this
            // stub, unlike Unity, which returns the object's Transform.
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        internal override bool Destroyed { get { return gameObject.destroyed; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = c.live = false;
            return c;
        }
    }

    public class Transform : Component
    {
        public Transform parent;

        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// The red axis; setting it turns the rotation to point it there.
        /// </summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }
    }

    public class MonoBehaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Sync();
            }
        }

        internal bool Runnable
        {
            get { return awoken && isEnabled && !Destroyed && gameObject.activeInHierarchy; }
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }

        /// <summary>
        /// Calls OnEnable or OnDisable when the behaviour starts or stops running.
        /// </summary>
        internal void Sync()
        {
            if (Runnable && !live)
            {
                live = true;
                Send("OnEnable");
            }
            else if (!Runnable && live && !Destroyed)
            {
                live = false;
                Send("OnDisable");
            }
        }

        /// <summary>
        /// Calls the named message, private or public, if the script has it.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
