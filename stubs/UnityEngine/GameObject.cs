// Stand-in for the Unity engine's GameObject: components, activity and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_;

        /// <summary>
        /// Unity's layer property rejects values outside 0 to 31; this field accepts any int.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf_ = active;
            components.Add(new Transform { gameObject = this });
            EngineHost.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelf_; }
            internal set { activeSelf_ = value; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf_ && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ != value)
            {
                activeSelf_ = value;
                EngineHost.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                result.AddRange(components.OfType<T>());
                foreach (var child in transform.children.ToList())
                {
                    result.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            EngineHost.Refresh(this);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, of any access, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
            {
                EngineHost.Call(component, methodName, value);
            }
        }

        internal void Remove()
        {
            foreach (var child in transform.children.ToList())
            {
                child.gameObject.Remove();
            }
            destroyed = true;
            EngineHost.Refresh(this);
            foreach (var component in components)
            {
                component.destroyed = true;
            }
            EngineHost.objects.Remove(this);
        }
    }
}
