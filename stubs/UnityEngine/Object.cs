// Stand-in for the Unity engine's Object: names, copies, destruction and the scene's object lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject._name : _name; }
            set { if (this is Component) ((Component)this).gameObject._name = value; else _name = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Copies the whole hierarchy of a GameObject or component at the scene's root; references
        /// inside the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original is Component ? ((Component)(Object)original).gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            EngineHost.Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, map).transform.SetParentQuietly(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Object).Assembly;
            for (var type = source.GetType(); type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.DeclaringType != typeof(MonoBehaviour) && !field.IsDefined(typeof(NonSerializedAttribute))
                        && (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField)));
                    if (serialized && field.Name != "_parent" && field.Name != "children")
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
            {
                return mapped;
            }
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            // Any other reference value, such as an instance of a serializable class, is shared
            // with the original here, while Unity's Instantiate gives the copy its own serialized
            // copy.
            return value;
        }

        /// <summary>
        /// Destroys at once: a GameObject with its children, or one component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity only marks the object and destroys it after the current update loop; here it
            // is flagged and detached before Destroy returns.
            if (!obj)
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParentQuietly(null);
                go.Remove();
            }
            else if (obj is Component)
            {
                var component = (Component)obj;
                component.destroyed = true;
                EngineHost.Refresh(component.gameObject);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>
        /// Does nothing here, while Unity keeps the object's root alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }
}
