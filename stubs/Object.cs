// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component and Transform,
// with the members the scripts call. It is not the engine; EngineHost runs its frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool isDestroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.isDestroyed;
        }

        /// <summary>
        /// Clones the object with its components' fields and its children under parent; the
        /// clone's behaviours wake at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Each copied child goes through this same call, so every object in the copy gets
            // "(Clone)" added to its name; Unity adds it only to the root copy.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.isActive = original.isActive;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.eulerAngles = original.transform.eulerAngles;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // A shallow field copy: fields that point at objects in the original hierarchy
                // still point at them, where Unity's Instantiate redirects such references to the
                // matching copies.
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.isAwake = false;
                    behaviour.isStarted = false;
                    EngineHost.Added(behaviour);
                }
            }
            foreach (Transform child in original.transform.children.ToArray())
            {
                Instantiate(child.gameObject, clone.transform);
            }
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    component.isDestroyed = true;
                }
                gameObject.transform.parent = null;
                EngineHost.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            // The object counts as destroyed at once, so testing it right after this call already
            // gives false; Unity delays the destruction to the end of the current frame.
            obj.isDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).isKept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool isKept;

        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where Unity's constructor adds a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (isActive == value)
            {
                return;
            }
            // Deactivating calls nothing; Unity would call OnDisable on the object's enabled
            // behaviours.
            isActive = value;
            if (value && activeInHierarchy)
            {
                EngineHost.Activated(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.Added(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks at this object first, then its children depth first, inactive ones too.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        public override string ToString()
        {
            return gameObject.name;
        }
    }

    /// <summary>
    /// World position is the parent's world position plus the local one; the hierarchy carries no
    /// rotation or scale.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                // Reparenting keeps localPosition, so the world position moves; Unity's parent
                // setter keeps the world position instead.
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public class RectTransform : Transform
    {
    }
}
