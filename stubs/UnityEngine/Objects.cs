// Stand-in for the Unity engine (not to be had here): its object model, components and UI, with
// only the members that the game's scripts, the example and the tests call. No physics, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object counts as null, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static Object Instantiate(Object original)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects work here, since any other Object fails this cast; Unity also
            // instantiates components.
            var source = (GameObject)original;
            return Host.Clone(source, source.transform.position, source.transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return Host.Clone(original as GameObject, position, rotation) as T;
        }

        public static void Destroy(Object obj)
        {
            // In this stub, destruction happens at once and only for GameObjects; Unity delays it
            // until after the current Update loop and can also destroy a single component.
            var go = (GameObject)obj;
            go.transform.parent = null;
            Host.Kill(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Host.objects)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool live = true, active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.Activation(this, value);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            if (c is MonoBehaviour b && live && !Host.building && activeInHierarchy)
                Host.Wake(b);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method, whatever its access, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                received |= Host.Call(c, methodName, value == null ? new object[0] : new[] { value });
            if (!received)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // This stub matches the exact name only; Unity's Find also takes a path such as
            // Parent/Child.
            return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component Copy()
        {
            // MemberwiseClone copies every field, including private and unserialized ones, whereas
            // Unity's Instantiate copies only serialized fields.
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b)
                b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.live && gameObject.activeInHierarchy)
                    Host.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Console.WriteLine(message); }

        public void StartCoroutine(IEnumerator routine) { Host.StartRoutine(this, routine); }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines() { Host.routines.RemoveAll(r => ReferenceEquals(r.owner, this)); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        /// <summary>Calls the method after time, then every repeatRate (a negative rate: once), in scaled time.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The values are only stored; this stub has no physics, so nothing moves a body.
        /// </summary>
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored and read back here; Unity warns about a parameter the controller
        /// doesn't define and leaves it unset.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var value) && value; }
    }

    public class Sprite : Object { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        /// <summary>
        /// This field is not clamped here; Unity's Image clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Behaviour { public bool interactable = true; }

    /// <summary>
    /// This value is not clamped and raises no change event, unlike Unity's Slider, which clamps to
    /// its range and raises onValueChanged.
    /// </summary>
    public class Slider : Behaviour { public float value; }
}
