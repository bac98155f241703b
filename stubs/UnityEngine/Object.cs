// A stand-in for the Unity engine: objects, components and messages, written from what src/Scripts calls.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal float destroyAt = float.PositiveInfinity;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        // An inactive GameObject stands for a prefab: the copy is active, with a copy of each component.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Components are shallow copies, so arrays and other reference fields stay shared with
            // the original. Children are not copied and Awake is not called, whereas Unity copies
            // the whole hierarchy, its field values and calls Awake.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.tag = original.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Destroying a component here only marks it, since the frame loop removes whole
            // GameObjects; Unity removes the component itself.
            obj.destroyAt = System.MathF.Min(obj.destroyAt, Time.time + t);
        }

        // (host) the components of type T on active objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method on every MonoBehaviour of this object, whatever its access level.
        public void SendMessage(string methodName, object value = null)
        {
            // A message with no receiver passes silently here, while Unity's default SendMessage
            // logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            return all.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class StateMachineBehaviour : Object
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        // (host) a child of an inactive object is inactive too.
        public Transform parent;

        public Vector3 right
        {
            get => rotation * new Vector3(1, 0);
            set => rotation = Quaternion.Euler(new Vector3(0, 0, System.MathF.Atan2(value.y, value.x) * 180 / System.MathF.PI));
        }

        public Transform Find(string name)
        {
            // Only a direct child with exactly this name matches; Unity's Find also accepts a path
            // such as "a/b".
            return GameObject.all.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
        }
    }
}
