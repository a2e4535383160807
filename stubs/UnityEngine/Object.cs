// Stand-in for the Unity engine (not Unity's code): the scene objects, components and transforms
// that the library calls, with Unity's null rules. The frames that wake and run them are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; once destroyed it tests false and equals null.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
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

        /// <summary>
        /// The first component of type T on an active object.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scenes of the stand-in are names and unload no objects, so every object already lives on.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Destroys at once, where Unity waits for the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Host.Instantiate(original);
        }

        public override string ToString()
        {
            // Gives the name alone; Unity's ToString adds the type in parentheses after the name.
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;

        public int layer { get; set; }

        public Transform transform => (Transform)components[0];

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf => m_Active;

        public bool activeInHierarchy => m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_Active = value;
            if (!was && activeInHierarchy)
            {
                Host.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Host.StopInactiveCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds what [RequireComponent] asks for first; a RectTransform takes the Transform's place.
        /// The component wakes at once when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    transform.ReplaceWith(new RectTransform());
                }
                return transform;
            }
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy)
            {
                Host.Awake(component);
            }
            return component;
        }

        internal Component Attach(Component component)
        {
            component.m_GameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public Transform transform => m_GameObject.transform;

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            // Only stores the flag; Unity also calls OnEnable or OnDisable when the value changes.
            set => m_Enabled = value;
        }
    }

    /// <summary>
    /// Host.cs calls its Awake, Start, Update and OnDestroy, and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        /// <summary>
        /// Starts the method of that name; StopCoroutine with the same name stops it.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null);
            return Host.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, null);
        }
    }

    public class Transform : Component
    {
        [SerializeField]
        Vector3 m_LocalPosition;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        Quaternion m_LocalRotation = Quaternion.identity;

        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        /// <summary>
        /// The stand-in places a child by its parent's position plus its own local position.
        /// </summary>
        public Vector3 position => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;

        public Transform parent => m_Parent;

        /// <summary>
        /// Keeps the world position, as Unity's SetParent does.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Link(parent);
            m_LocalPosition = parent == null ? world : world - parent.position;
            if (gameObject.activeInHierarchy)
            {
                Host.Activate(gameObject);
            }
            else
            {
                Host.StopInactiveCoroutines();
            }
        }

        internal void Link(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            // An object without a parent is left as it is here; Unity moves it after the other
            // root objects of its scene.
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
                m_Parent.children.Add(this);
            }
        }

        public Transform Find(string n)
        {
            // Matches only a direct child's exact name; Unity also takes a path with '/' that
            // walks down through the children.
            return children.Find(child => child.gameObject.name == n);
        }

        public int GetSiblingIndex()
        {
            // A root object always gives 0 here; Unity gives its place among the root objects of
            // its scene.
            return m_Parent == null ? 0 : m_Parent.children.IndexOf(this);
        }

        internal void ReplaceWith(Transform other)
        {
            other.m_LocalPosition = m_LocalPosition;
            other.m_LocalScale = m_LocalScale;
            other.m_LocalRotation = m_LocalRotation;
            other.m_GameObject = gameObject;
            if (m_Parent != null)
            {
                m_Parent.children[m_Parent.children.IndexOf(this)] = other;
                other.m_Parent = m_Parent;
            }
            foreach (Transform child in children)
            {
                child.m_Parent = other;
                other.children.Add(child);
            }
            gameObject.components[0] = other;
            m_Destroyed = true;
        }
    }

    /// <summary>
    /// The pivot is the centre, and a parent's rect is its sizeDelta around its position;
    /// anchoredPosition is the local x and y less the anchors' midpoint in the parent's rect.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField]
        Vector2 m_SizeDelta;
        [SerializeField]
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

        Vector2 anchorPlace
        {
            get
            {
                Vector2 size = parent is RectTransform rect ? rect.sizeDelta : Vector2.zero;
                Vector2 middle = (m_AnchorMin + m_AnchorMax) * 0.5f;
                return new Vector2(size.x * (middle.x - 0.5f), size.y * (middle.y - 0.5f));
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - anchorPlace;
            set => localPosition = new Vector3(value.x + anchorPlace.x, value.y + anchorPlace.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set => m_AnchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set => m_AnchorMax = value;
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - m_SizeDelta * 0.5f;
            set => SetOffsets(value, offsetMax);
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + m_SizeDelta * 0.5f;
            set => SetOffsets(offsetMin, value);
        }

        void SetOffsets(Vector2 min, Vector2 max)
        {
            m_SizeDelta = max - min;
            anchoredPosition = (min + max) * 0.5f;
        }
    }
}
