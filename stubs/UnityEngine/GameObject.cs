// Stand-in for the Unity engine's GameObject: a named object of the scene with its components,
// activated down its hierarchy as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every new object starts as a root with its own Transform as its first component. SetActive
    /// and parent changes call Refresh, which walks down the hierarchy waking or sleeping each
    /// script. AddComponent fills null public arrays and lists, and the child searches skip
    /// inactive subtrees.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private readonly Transform _transform = new Transform();

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            _transform.gameObject = this;
            Components.Add(_transform);
            Roots.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Refresh();
        }

        // Runs Awake/OnEnable or OnDisable wherever the hierarchy's activity changed, parent first.
        internal void Refresh()
        {
            bool active = activeInHierarchy;
            foreach (Component component in Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null) continue;
                if (!active) behaviour.Sleep();
                else if (activeInHierarchy) behaviour.Wake();
            }
            foreach (Transform child in _transform.Children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            // As Unity's serializer leaves them: public lists and arrays empty, not null.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) != null) continue;
                if (field.FieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in Components)
            {
                if (component is T) return component as T;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found) where T : class
        {
            if (!activeInHierarchy) return;
            foreach (Component component in Components)
            {
                if (component is T) found.Add(component as T);
            }
            foreach (Transform child in _transform.Children)
            {
                child.gameObject.Collect(found);
            }
        }

        // Calls the method of that name, public or not, on each of the object's scripts.
        public void SendMessage(string methodName, params object[] args)
        {
            foreach (Component component in Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null) Engine.Call(behaviour, methodName, args);
            }
        }
    }
}
