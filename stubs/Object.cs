// A plain stand-in for the Unity engine (not the engine): objects, components and transforms, as far
// as src/ and the start use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components and transforms for the stub engine: a destroyed object compares equal to
    /// null, and each new GameObject joins the engine's scene as it is built.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return (a is null || a.IsDestroyed) && (b is null || b.IsDestroyed) || ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object with its children and its components' fields into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Fields are copied shallowly, so references into the original hierarchy are not
            // redirected to the clone's parts as Unity does.
            GameObject copy = Copy(original, null);
            copy.name += "(Clone)";
            foreach (GameObject g in copy.Tree())
                Engine.Wake(g);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { active = original.active };
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Component => Engine.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose default skips them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : Component => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Turning an object off calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool waking = value && !active;
            active = value;
            if (waking)
                foreach (GameObject g in Tree())
                    Engine.Wake(g);
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// This object and all below it.
        /// </summary>
        internal IEnumerable<GameObject> Tree()
        {
            return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool IsDestroyed => gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return null;
        }
    }

    /// <summary>
    /// World position is the parent's plus localPosition; turns add up as Euler angles.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// World position only adds the parents' local positions and ignores their rotation, unlike
        /// Unity, which turns the child's offset by the parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parent == null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles);
        }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 by) => position += by;
        public void Rotate(Vector3 axis, float angle) => localRotation = Quaternion.Euler(localRotation.eulerAngles + axis * angle);

        public void SetParent(Transform newParent)
        {
            Vector3 at = position;
            Attach(newParent);
            position = at;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
