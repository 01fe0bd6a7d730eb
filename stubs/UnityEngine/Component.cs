// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour with its coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EngineHost.Refresh(gameObject);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Starts the iterator method of that name; only such coroutines stop by name.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var coroutine = StartCoroutine((IEnumerator)method.Invoke(this, value == null ? new object[0] : new[] { value }));
            if (coroutine != null)
            {
                coroutine.methodName = methodName;
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        /// <summary>
        /// Stops this behaviour's coroutines started by that method name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.methodName == methodName)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>
        /// Internal here, so scripts can't call it; in Unity it is public.
        /// </summary>
        internal void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Needs a parameterless constructor and calls no Awake or OnEnable, unlike Unity's
        /// CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
