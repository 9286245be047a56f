// Stand-in for the Unity engine: objects, components and scripts, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        // Only == and != see a destroyed object as null; Equals keeps to identity.
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Place(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Place(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Place(original, null, position);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Place(original, parent, position);

        static T Place<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var made = new List<GameObject>();
            // Only a GameObject can be copied here; Unity also takes a component, copies its
            // object and returns the copy's component.
            GameObject copy = Copy((GameObject)(Object)original, parent, made);
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            Host.Wake(made);
            return (T)(Object)copy;
        }

        // Copies the hierarchy, active state and each component's public fields; listeners stay behind.
        static GameObject Copy(GameObject original, Transform parent, List<GameObject> made)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            made.Add(copy);
            foreach (Component c in original.components)
            {
                Component n = copy.AddComponent(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (!typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType)) f.SetValue(n, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.enabled;
            }
            copy.transform.parent = parent;
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, made);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else Host.destroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool live;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));
        internal static IEnumerable<GameObject> Active() => all.Where(g => g.activeInHierarchy).ToList();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            // What changes is what is shown while this object is.
            activeSelf = true;
            List<GameObject> changed = Subtree().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (!live) return;
            if (value) Host.Wake(changed);
            else foreach (MonoBehaviour m in changed.SelectMany(g => g.components).OfType<MonoBehaviour>())
                    if (m.awoken && m.enabled) m.Call("OnDisable");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform) && components.Count > 0) return transform;
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            // A RectTransform takes the place of the plain Transform.
            if (c is Transform && components.Count > 0) components[0] = c;
            else components.Add(c);
            return c;
        }

        /// <summary>
        /// A name with slashes is not read as a path here, unlike Unity's GameObject.Find.
        /// </summary>
        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Active().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag => owner.tag;
        public bool CompareTag(string tag) => owner.tag == tag;
        public T GetComponent<T>() => owner.GetComponent<T>();
        /// <summary>
        /// Inactive children count here, whereas Unity's default skips components on inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            owner.Subtree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && m.awoken && owner.activeInHierarchy) m.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = Method(method);
            if (m == null) return;
            try { m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        public void StartCoroutine(IEnumerator routine) => Host.Start(new Host.Routine { owner = this, body = routine });
        public void StartCoroutine(string methodName) => Host.Start(new Host.Routine
        {
            owner = this, name = methodName,
            body = (IEnumerator)Method(methodName).Invoke(this, null)
        });
        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.body == routine);
        public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Setting parent keeps localPosition here, so the world position shifts with the
                // new parent, while Unity keeps the world position.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public Vector3 position
        {
            // Only offsets are added; parent rotation and scale play no part, unlike in Unity.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == part);
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Quaternion localRotation;
    }
}
