// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and
// transforms, with Instantiate copying a hierarchy and Destroy carried out by the frame (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public HideFlags hideFlags;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var objects = source.transform.Hierarchy().Select(t => t.gameObject).ToList();
            foreach (var o in objects)
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, whereas
                // Unity's Instantiate carries over only serialized fields and leaves the others as
                // a new instance has them.
                copies[o] = o.MemberwiseClone();
                foreach (var c in o.components) copies[c] = c.MemberwiseClone();
            }
            foreach (var copy in copies.Values.ToList())
                for (var type = copy.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        field.SetValue(copy, CopyValue(field.GetValue(copy), copies));

            var root = (GameObject)copies[source];
            root.transform.parentTransform = null;
            root.name = source.name + "(Clone)";
            foreach (var o in objects.Select(o => (GameObject)copies[o]))
            {
                o.asset = false;
                Host.objects.Add(o);
                foreach (var c in o.components) { c.started = c.awoken = false; Host.components.Add(c); }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var o in objects.Select(o => (GameObject)copies[o]))
                foreach (var c in o.components.ToList()) Host.Awake(c);
            return original is GameObject ? (T)(Object)root : (T)copies[original];
        }

        // A reference inside the copied hierarchy points at its copy; lists and arrays are copied.
        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (copies.TryGetValue(value, out var copy)) return copy;
            if (value is Array array)
            {
                var newArray = (Array)array.Clone();
                copies[value] = newArray;
                for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                return newArray;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                copies[value] = newList;
                foreach (var item in list) newList.Add(CopyValue(item, copies));
                return newList;
            }
            return value;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        // Carried out at the end of the frame in which t seconds of scaled time have run.
        public static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) Host.destroys.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool asset;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            asset = Host.makingAsset;
            if (!asset) Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag is set here; Unity's SetActive also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!asset)
            {
                Host.components.Add(component);
                Host.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Objects.FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        // What the engine does for a component of its own when it wakes (a particle system plays).
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
        public bool IsInvoking(string methodName) => Host.invokes.Exists(i => i.target == this && i.method == methodName);
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.target == this);
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        /// <summary>
        /// rotation and localScale are plain fields here, so turning or scaling a parent leaves its
        /// children alone, unlike Unity, where children keep their local pose and so turn and scale
        /// with the parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // Children follow their parent's moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += delta;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = rotation * Quaternion.AngleAxis(yAngle, Vector3.up) * Quaternion.AngleAxis(xAngle, Vector3.right)
                * Quaternion.AngleAxis(zAngle, Vector3.forward);

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        internal IEnumerable<Transform> Hierarchy() => new[] { this }.Concat(children.SelectMany(c => c.Hierarchy()));
    }
}
