// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): only the members the mod, the other stand-ins and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>Copies a GameObject with its children and components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and the clone gets no parent; Unity's
            // Instantiate also copies components and other objects.
            return (T)(Object)((GameObject)(Object)original).Copy(null, original.name + "(Clone)");
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keptAcrossLoads = true;

        /// <summary>
        /// Destruction takes effect at once here, while Unity defers it until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.live.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
                foreach (Transform child in go.transform.children)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Inactive objects are included here, whereas Unity's FindObjectsOfType skips them by
        /// default.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.live.SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public override string ToString() => name;
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public sealed class Coroutine
    {
        /// <summary>Runs a coroutine to its end at once; a yielded IEnumerator runs nested first.</summary>
        internal static void Run(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            if (routine != null)
            {
                stack.Push(routine);
            }
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                }
            }
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// The whole routine finishes before this returns, with yielded waits skipped; Unity
        /// instead advances it step by step across frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine.Run(routine);
            return new Coroutine();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptAcrossLoads;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            live.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Creates the component and runs its Awake, as the engine does.</summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo awake = t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (awake != null)
                {
                    awake.Invoke(component, null);
                    break;
                }
            }
            return component;
        }

        /// <summary>A scene change: every root object not kept across loads is destroyed.</summary>
        internal static void DestroyScene(bool keptToo = false)
        {
            foreach (GameObject go in live.Where(go => go.transform.parent == null && (keptToo || !go.keptAcrossLoads)).ToList())
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// This searches all live objects by exact name, whereas Unity's GameObject.Find skips
        /// inactive objects.
        /// </summary>
        public static GameObject Find(string name) => live.FirstOrDefault(go => go.name == name);

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = new GameObject(copyName);
            copy.transform.position = transform.position;
            copy.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseCloneWithLists();
                clone.owner = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, child.gameObject.name);
            }
            return copy;
        }
    }

    internal static class CloneExtensions
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Copies each field; list fields become new lists with the same items.</summary>
        internal static object MemberwiseCloneWithLists(this object original)
        {
            object clone = memberwiseClone.Invoke(original, null);
            for (Type t = original.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(original) is IList list && field.FieldType.IsGenericType)
                    {
                        field.SetValue(clone, Activator.CreateInstance(field.FieldType, list));
                    }
                }
            }
            return clone;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent;
        public Vector3 position { get; set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform FindChild(string name) => children.FirstOrDefault(child => child.gameObject.name == name);
    }
}
