// A plain stand-in for the Unity engine, which can't run here: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here; Unity's Destroy also takes a component.
        /// </summary>
        public static void Destroy(GameObject obj, float seconds = 0f)
        {
            if (obj != null) Engine.destroys.Add((obj, Engine.now + seconds));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, awoken;
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.inScene = inScene;
            if (inScene) Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only the flag changes here; Unity also sends OnDisable or OnEnable to the enabled
        /// behaviours at once.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            // As Unity's serialisation does, serialised array fields start empty rather than null.
            for (Type type = typeof(T); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.FieldType.IsArray && field.GetValue(component) == null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            // No Awake or OnEnable is sent here, and a component added after its object awoke
            // never gets Awake, unlike Unity, which sends both at once on an active object.
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return transform is T t ? t : default;
        }

        /// <summary>
        /// A tag that is not defined gives null here, and an empty array below, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy && !o.destroyed); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy && !o.destroyed).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)", parent == null || parent.gameObject.inScene) { tag = tag, layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal Component Clone()
        {
            // A memberwise copy shares arrays and keeps references into the original hierarchy,
            // unlike Unity, which copies serialised fields and points such references at the
            // copies.
            Component clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour) behaviour.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject.awoken && gameObject.activeInHierarchy)
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Children keep their local position and rotation, so they move and turn with their parent.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Only a direct child's name matches here; Unity's Find also follows a path of names
        /// joined by slashes.
        /// </summary>
        public Transform Find(string childName) { return children.Find(c => c.gameObject.name == childName); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
