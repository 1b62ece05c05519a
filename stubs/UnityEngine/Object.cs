// Stands in for the Unity engine: the objects of a scene (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), written plainly from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        /// <summary>
        /// Unity's Destroy also takes components and waits until the end of the frame. This one
        /// casts to GameObject, so passing a component throws, and it removes the object at once.
        /// </summary>
        public static void Destroy(Object o)
        {
            var g = (GameObject)o;
            g.transform.parent = null;
            g.Kill();
        }

        /// <summary>Copies a GameObject with its children and components; references inside the copy
        /// point into the copy.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Copy(null, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            // Unity names the copy after the original with "(Clone)" added, but here the copy
            // keeps the original's name.
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Object[] array)) return value;
            array = (Object[])array.Clone();
            for (int i = 0; i < array.Length; i++) array[i] = (Object)Remap(array[i], map);
            return array;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> comps = new List<Component>();
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// By default Unity's GetComponentInChildren skips inactive objects. This one searches the
        /// whole tree whatever its active state.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (c == null) c = child.gameObject.GetComponentInChildren<T>();
            return c;
        }

        /// <summary>Calls the named method, private or not, on each MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unity logs an error when no method of that name receives the message, but here a
            // missing method is passed over silently.
            foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        /// <summary>
        /// For a tag that is not defined Unity throws, but here an empty array comes back.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(name) { tag = tag, active = active };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in comps.Where(c => !(c is Transform)))
            {
                Component k = c.Clone();
                k.gameObject = g;
                g.comps.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(g.transform, map);
            return g;
        }

        internal void Kill()
        {
            destroyed = true;
            Engine.scene.Remove(this);
            foreach (Component c in comps) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Engine.time + time)); }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal override Component Clone()
        {
            var b = (MonoBehaviour)base.Clone();
            b.awoken = b.started = false;
            return b;
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = (parent == null ? value.Normalized() : Quaternion.Inverse(parent.rotation) * value.Normalized()); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null) p = parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }
}
