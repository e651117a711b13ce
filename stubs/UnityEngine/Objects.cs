// Stand-in for the Unity engine: objects, components and transforms, as Unity documents them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool gone => destroyed;

        /// <summary>False for null and for a destroyed object, which also equals null.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.gone;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Clones a GameObject with its children, copying each component's fields.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = ((GameObject)(Object)original).Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Wake();
            return (T)(Object)copy;
        }

        /// <summary>Destroys the object at the end of the frame once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t = 0) => Host.destroying.Add(((GameObject)obj, Time.time + t));
        /// <summary>
        /// Destroy and DestroyImmediate cast their argument to GameObject, so passing a component
        /// throws here, while Unity destroys just that component.
        /// </summary>
        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Remove();
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T[] FindObjectsOfType<T>() where T : Object => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        /// <summary>
        /// The name is matched whole here, while Unity also reads a name containing '/' as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined just yields no objects here, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { go = this };
            components.Add(component);
            Host.Wake();
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake();
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                // Every instance field below Component is copied, private ones too, and references
                // keep pointing at the originals; Unity copies only serialized fields and
                // redirects references within the cloned hierarchy to the clone.
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(clone, f.GetValue(c));
                clone.go = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }

        /// <summary>Destroys the object and its children now, calling OnDestroy on each awoken script.</summary>
        internal void Remove()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
            foreach (Component c in components.Where(c => c.awoken).ToList()) Host.Send(c, "OnDestroy");
            destroyed = true;
            transform.parent = null;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public override string name { get => go.name; set => go.name = value; }
        internal override bool gone => go.destroyed;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Reparenting keeps localPosition and localRotation, so the world position changes;
            // Unity's parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent ? parent.rotation * localPosition + parent.position : localPosition;
            set => localPosition = parent ? parent.rotation.Inverse() * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? parent.rotation.Inverse() * value : value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Rotates in local space.</summary>
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        /// <summary>Finds a descendant by a path of child names such as "a/b/c".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
