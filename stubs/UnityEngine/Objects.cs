// Stand-in for the Unity engine (not rebuilt): objects, components, the transform hierarchy and
// the messages the engine sends to scripts. The host loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;
        private readonly int id = nextId++;
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !IsAlive(this);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        internal void CheckAlive()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsAlive(obj))
            {
                Host.QueueDestroy(obj, t);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, null, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Host.Clone(original, null, null, null);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>()
                .Where(c => !(c is Behaviour b) || b.enabled).ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Unity's UnityException also has constructors that take a message. This one has only the
    /// parameterless constructor, so its message is the default one from Exception.
    /// </summary>
    public class UnityException : Exception
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new Transform { gameObject = this });
            if (!asset)
            {
                Host.Register(this);
            }
        }

        public Transform transform
        {
            get
            {
                CheckAlive();
                return (Transform)components[0];
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get
            {
                CheckAlive();
                return active;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                CheckAlive();
                return IsActiveInHierarchy();
            }
        }

        internal bool IsActiveInHierarchy()
        {
            Transform parent = ((Transform)components[0]).parentTransform;
            return active && !isAsset && !destroyed && (parent == null || parent.gameObject.IsActiveInHierarchy());
        }

        public void SetActive(bool value)
        {
            CheckAlive();
            if (active == value)
            {
                return;
            }
            bool was = IsActiveInHierarchy();
            active = value;
            bool now = IsActiveInHierarchy();
            if (was != now)
            {
                Host.ActivationChanged(this, now);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            CheckAlive();
            if (type == typeof(RectTransform))
            {
                return MakeRect();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (IsActiveInHierarchy())
            {
                Host.Wake(c);
            }
            return c;
        }

        private RectTransform MakeRect()
        {
            Transform old = (Transform)components[0];
            if (old is RectTransform r)
            {
                return r;
            }
            RectTransform rect = new RectTransform { gameObject = this };
            rect.CopyFrom(old);
            components[0] = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            CheckAlive();
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            CheckAlive();
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            CheckAlive();
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.IsActiveInHierarchy())
            {
                return;
            }
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public static GameObject Find(string name)
        {
            // Unity reads a name containing '/' as a path through the hierarchy. This stub
            // compares the whole string against each object's name only, so a path finds nothing
            // unless an object carries that exact name.
            return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.IsActiveInHierarchy());
        }

    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get
            {
                CheckAlive();
                return owner;
            }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (owner != null && owner.IsActiveInHierarchy() && this is MonoBehaviour mb && mb.awoken)
                {
                    Host.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal void SetEnabledSilently(bool value)
        {
            isEnabled = value;
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyFrom(Transform other)
        {
            parentTransform = other.parentTransform;
            children.AddRange(other.children);
            localPosition = other.localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool was = gameObject.IsActiveInHierarchy();
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.isAsset && !gameObject.isAsset)
                {
                    Host.MakeAsset(gameObject);
                }
            }
            if (worldPositionStays)
            {
                // Unity keeps the world rotation and scale as well as the position when
                // worldPositionStays is true. This stub restores only the position, so localScale
                // is left as it was and the lossy scale changes with the new parent.
                position = world;
            }
            bool now = gameObject.IsActiveInHierarchy();
            if (was != now)
            {
                Host.ActivationChanged(gameObject, now);
            }
        }

        /// <summary>The parents' scales and this one's, axis by axis (rotation is not kept).</summary>
        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale); }
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                Vector3 offset = parentTransform == null ? value : value - parentTransform.position;
                localPosition = new Vector3(offset.x / s.x, offset.y / s.y, offset.z / s.z);
            }
        }

        public Quaternion rotation
        {
            // In Unity, rotation is the world rotation, which combines all the parents. Here it is
            // only this transform's localRotation, and setting it overwrites localRotation
            // directly.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // Unity throws UnityException ("Transform child out of bounds") for a bad index. This
            // stub lets the List indexer throw ArgumentOutOfRangeException instead.
            return children[index];
        }

        public Transform Find(string name)
        {
            // Unity also accepts a path such as "a/b" and walks down the children level by level.
            // This stub checks only the direct children's names.
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public void Translate(float x, float y, float z)
        {
            // Unity's default Translate moves along the object's own axes by an unscaled world
            // distance. This stub adds to localPosition, so a parent with lossyScale (2, 2, 2)
            // doubles the world movement.
            localPosition = localPosition + new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// A UI rectangle centred on its world position; sizeDelta is its size in its own units, which
    /// GetWorldCorners scales by its lossyScale into world units.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position, s = lossyScale;
            // In Unity, the corners follow the pivot and anchors, and sizeDelta is the size only
            // when the anchors meet. Here the pivot is always the centre and sizeDelta is always
            // the full size.
            float hw = sizeDelta.x * s.x / 2f, hh = sizeDelta.y * s.y / 2f;
            fourCornersArray[0] = new Vector3(p.x - hw, p.y - hh, p.z);
            fourCornersArray[1] = new Vector3(p.x - hw, p.y + hh, p.z);
            fourCornersArray[2] = new Vector3(p.x + hw, p.y + hh, p.z);
            fourCornersArray[3] = new Vector3(p.x + hw, p.y - hh, p.z);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal bool atEndOfFrame;
        internal CustomYieldInstruction waitFor;
        internal Coroutine waitForRoutine;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
