// Stand-in for the Unity engine (not Unity's code): objects, components, the hierarchy and the
// messages Unity sends to scripts, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a && !b) || (a && ReferenceEquals(a, b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            // Unity delays destruction until the end of the current frame; this stub marks the
            // object destroyed at once, so it already tests as null on the next line.
            if (o) o.destroy();
        }

        internal virtual void destroy() => destroyed = true;

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object o)
        {
            // Unity keeps only root objects and warns for any other; this stub climbs to the root
            // and keeps that. An Object that is neither a game object nor a component throws on
            // the cast here.
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            Transform root = go.transform;
            while (root.parent) root = root.parent;
            root.gameObject.kept = true;
        }

        /// <summary>A copy of a game object with its components and children.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity also clones components and other objects; this stub casts to GameObject, so
            // anything else throws.
            GameObject copy = ((GameObject)(Object)original).copy(null);
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) Host.activate(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.activate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            c.attached();
            if (activeInHierarchy && c is MonoBehaviour b) Host.awake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal override void destroy()
        {
            base.destroy();
            foreach (Transform child in transform) child.gameObject.destroy();
            foreach (Component c in components) c.destroyed = true;
            if (transform.parent) transform.parent.children.Remove(transform);
            Host.objects.Remove(this);
        }

        internal GameObject copy(Transform parent)
        {
            GameObject go = new GameObject(name) { active = active };
            go.transform.SetParent(parent);
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Where(c => c != transform)) go.components.Add(c.copyTo(go));
            foreach (Transform child in transform) child.gameObject.copy(go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void destroy()
        {
            base.destroy();
            gameObject.components.Remove(this);
        }

        /// <summary>Called once the component sits on its object.</summary>
        internal virtual void attached() { }

        internal virtual Component copyTo(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.startRoutine(this, routine);

        /// <summary>
        /// Unity's print writes to its log; this stub writes a console line, which Play captures as
        /// printed.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);

        internal override Component copyTo(GameObject go)
        {
            MonoBehaviour b = (MonoBehaviour)base.copyTo(go);
            b.awoken = b.started = false;
            return b;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        // Rotation is kept for the scripts that copy it; it does not turn the children.
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            get => parent ? parent.position + Vector3.Scale(parent.lossyScale, localPosition) : localPosition;
            set => localPosition = parent ? Vector3.divide(value - parent.position, parent.lossyScale) : value;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>Moves the transform under another, keeping its world position and scale.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            if (parentTransform) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent) newParent.children.Add(this);
            position = pos;
            localScale = newParent ? Vector3.divide(scale, newParent.lossyScale) : scale;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
