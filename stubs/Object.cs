// Stand-in for the Unity engine: objects, components and the scene's object list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static readonly List<Object> toDestroy = new List<Object>();

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Destroys run at the end of the frame; a destroyed object then equals null.
        /// </summary>
        internal static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToArray())
            {
                if (obj is GameObject g)
                {
                    g.Remove();
                }
                else if (obj is Component c && c.gameObject.components.Remove(c))
                {
                    c.destroyed = true;
                }
            }
            toDestroy.Clear();
        }

        /// <summary>
        /// The copy of a prefab (kept as an inactive object of the scene) comes active.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, children are not copied, an inactive original still gives an active
            // clone, and MemberwiseClone leaves fields that point at the original's components
            // pointing there instead of at the copy's.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool active { get { return activeSelf; } }
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Deactivating an object stops the coroutines on it and its children.
        /// </summary>
        public void SetActive(bool value)
        {
            // No OnDisable or OnEnable is called here, unlike Unity.
            activeSelf = value;
            if (!value)
            {
                StopRoutines();
            }
        }

        void StopRoutines()
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>())
            {
                m.routines.Clear();
            }
            foreach (Transform child in transform)
            {
                child.gameObject.StopRoutines();
            }
        }

        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform)
            {
                child.gameObject.Remove();
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here; Unity also accepts a path with slashes.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// Calls the method of that name, with the value, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
            {
                // A missing receiver is skipped silently here; by default Unity logs an error.
                Engine.Find(m.GetType(), methodName, 1)?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            // Inactive children are searched too, unlike Unity's default, which returns only
            // components on active objects.
            foreach (Transform child in transform)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Advanced by the frame loop once a frame (animators and animations).
        /// </summary>
        internal virtual void Tick(float deltaTime)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield now; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            routines.Add(c);
            c.Step();
        }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 place;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Children move along with their parent.
        /// </summary>
        public Vector3 position
        {
            get { return place; }
            set
            {
                // Children follow moves only. Rotation is a plain field, so turning a parent
                // leaves its children as they were, unlike Unity.
                foreach (Transform child in children)
                {
                    child.position = child.position + (value - place);
                }
                place = value;
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.magnitude > 0f)
            {
                float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
                rotation = Quaternion.Euler(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
