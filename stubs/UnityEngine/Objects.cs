// Plain stand-in for the engine: objects, components, behaviours and the transform hierarchy,
// with the lifecycle the game's scripts rely on. No rendering, audio or physics engine.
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
        internal virtual bool Alive => !destroyed;

        // As in the engine, a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject works here; in this stub a component throws an invalid cast, while
        /// Unity clones the component's whole game object and returns the matching component.
        /// </summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone(null);
        public static void Destroy(Object obj, float t = 0) => Engine.destroying.Add((obj, Time.time + t));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

        /// <summary>
        /// Only the whole name matches; unlike Unity, a name containing '/' is not followed as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                b.started = false;
                Engine.behaviours.Add(b);
                if (b.enabled && activeInHierarchy) Engine.Send(b, "OnEnable");
            }
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Changed(!was);
        }

        // OnEnable or OnDisable for the behaviours that go live or stop; deactivation stops coroutines.
        void Changed(bool on)
        {
            if (!on) Engine.routines.RemoveAll(r => r.owner.gameObject == this);
            foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled).ToList()) Engine.Send(b, on ? "OnEnable" : "OnDisable");
            foreach (var child in transform.children.ToList()) if (child.gameObject.active) child.gameObject.Changed(on);
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag, active = false };
            copy.transform.Reparent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => !(c is Transform))) copy.Attach(c.Copy());
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform);
            if (parent) copy.active = active; else copy.SetActive(active);
            return copy;
        }

        internal void Kill()
        {
            if (activeInHierarchy) Changed(false);
            foreach (var g in Tree().ToList()) { g.destroyed = true; Engine.objects.Remove(g); }
            transform.Reparent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Alive => !destroyed && gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Transform transform => gameObject.transform;
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public Component[] GetComponentsInChildren(Type type) =>
            gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>
        /// The options are ignored, so a missing receiver raises no error here, unlike Unity with
        /// RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, value);
        }

        /// <summary>
        /// MemberwiseClone copies shallowly, so the copy's references point where the original's
        /// did. Unity's Instantiate redirects references to objects inside the cloned hierarchy to
        /// their copies.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool started;
        internal bool Running => on && Alive && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => on;
            set { if (on != value && gameObject.activeInHierarchy) { on = value; Engine.Send(this, value ? "OnEnable" : "OnDisable"); } else on = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform up;
        internal readonly List<Transform> children = new();

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Reparent(value);
                rotation = r;
                position = p;
                localScale = up == null ? s : Vector3.Divide(s, up.lossyScale);
            }
        }

        internal void Reparent(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            up?.children.Add(this);
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition);
            set => localPosition = up == null ? value : Vector3.Divide(Quaternion.Inverse(up.rotation) * (value - up.position), up.lossyScale);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
        public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
    }
}
