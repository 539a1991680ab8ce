// A plain stand-in for the Unity engine, not the engine itself: the scene with its objects,
// components and transforms, and the player loop that the host calls once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            return Awake(original.Copy(null));
        }
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Awake(original.Copy(parent));
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Awake(copy);
        }
        static GameObject Awake(GameObject copy)
        {
            foreach (Component c in copy.GetComponentsInChildren<Component>()) PlayerLoop.Call(c, "Awake");
            return copy;
        }
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            foreach (GameObject g in obj.Tree()) GameObject.scene.Remove(g);
        }
    }

    /// <summary>
    /// An object in the scene, or a prefab: one made with prefab true is kept out of the scene
    /// (not updated, not found, not hit) until Instantiate puts a copy of it in.
    /// </summary>
    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = new Transform(this);
            if (!prefab) scene.Add(this);
        }
        internal bool active => scene.Contains(this) && activeSelf && (transform.parent == null || transform.parent.gameObject.active);
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (scene.Contains(this)) PlayerLoop.Call(c, "Awake");
            return c;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : Component => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.active && g.tag == tag);

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            copy.transform.local = transform.local;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components)
            {
                Component clone = (Component)c.Clone();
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
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal object Clone() => MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>Position in world space, following the parent's position.</summary>
    public class Transform
    {
        public readonly GameObject gameObject;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;
        public Quaternion rotation = Quaternion.identity;

        internal Transform(GameObject owner)
        {
            gameObject = owner;
        }
        public Vector3 position
        {
            get { return parent == null ? local : parent.position + local; }
            set { local = parent == null ? value : value - parent.position; }
        }
        /// <summary>Turns the position and rotation by angle degrees about axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.Axis(axis, angle * (float)Math.PI / 180);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// The engine's loop: the host calls Frame once a frame with the frame's real seconds. Start
    /// comes before a behaviour's first update, FixedUpdate once for each 0.02 s of scaled time,
    /// then Update, on enabled behaviours of active objects.
    /// </summary>
    public static class PlayerLoop
    {
        const float fixedStep = 0.02f;
        static float fixedTime;

        internal static void Call(Component c, string method)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);
        }
        static void Each(string method)
        {
            foreach (MonoBehaviour b in GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!b.enabled || !b.gameObject.active || (method == "Start" && b.started)) continue;
                b.started = true;
                Call(b, method);
            }
        }
        public static void Frame(float seconds)
        {
            SceneManagement.SceneManager.Activate();
            float scaled = seconds * Time.timeScale;
            Time.time += scaled;
            Each("Start");
            Time.deltaTime = fixedStep;
            for (fixedTime += scaled; fixedTime >= fixedStep; fixedTime -= fixedStep) Each("FixedUpdate");
            Time.deltaTime = scaled;
            Each("Update");
            Input.EndFrame();
        }
    }
}
