// Stand-in for Unity's engine (UnityEngine): game objects, components, transforms and behaviours,
// as far as the game's scripts use them. It renders nothing, plays no sound and has no real
// physics; the frames and the plain box physics are in SceneRunner.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects: copies game objects into the scene and removes them.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// Copies the original with its children into the scene as "name(Clone)"; each copied
        /// component is a new instance that carries over public and [SerializeField] fields.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Marks the object and its children; they leave the scene at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.Destroyed = true;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.Components)
            {
                Component target = component is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(component.GetType()));
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(target, field.GetValue(component));
                        }
                    }
                }
            }

            copy.transform.parent = parent;
            foreach (Transform child in original.transform.Children)
            {
                Copy(child.gameObject, copy.transform);
            }

            return copy;
        }
    }

    /// <summary>
    /// An object of the scene (or a prefab outside it) that holds components, a transform first.
    /// </summary>
    public sealed class GameObject : Object
    {
        static int Created;

        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> Components = new List<Component>();
        internal readonly int Serial = ++Created;
        internal bool Destroyed;
        bool IsActive = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                SceneRunner.SceneObjects.Add(this);
            }
        }

        public Transform transform => (Transform)Components[0];

        public bool activeSelf => IsActive;

        [Obsolete("GameObject.active is obsolete: use SetActive and activeSelf.")]
        public bool active
        {
            get => IsActive;
            set => IsActive = value;
        }

        public void SetActive(bool value)
        {
            IsActive = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        /// <summary>
        /// The first component of type T, a subclass included, or null.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return null;
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position, scale and rotation of a game object, and its place under a parent; positions are
    /// kept as they are set, not relative to the parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> Children = new List<Transform>();
        Transform Parent;

        public Transform parent
        {
            get => Parent;
            set
            {
                Parent?.Children.Remove(this);
                Parent = value;
                Parent?.Children.Add(this);
            }
        }

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    /// <summary>
    /// A script; the scene runner calls its private Start, Update and collision methods by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool Started;

        /// <summary>
        /// Runs the routine to its first yield now; a WaitForSeconds resumes it once that much
        /// game time has passed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            SceneRunner.Resume(this, routine);
        }
    }
}
