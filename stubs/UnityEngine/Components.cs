// Stand-in for the Unity engine's built-in components and assets: camera, animator, physics bodies, audio, meshes, textures and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60f;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            // Ignores the MainCamera tag that Unity requires; any enabled camera qualifies.
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
        }
    }

    /// <summary>
    /// Keeps the parameters it is given; nothing is animated.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.ContainsKey(name) && (bool)_parameters[name]; }
        public void SetTrigger(string name) { _parameters[name] = true; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public void Update(float deltaTime) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>
        /// Linear between keys, clamped at the ends, 0 with no keys.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    // Unity follows the keys' tangents instead; e.g. keys (0,0) and (2,10) give
                    // 2.5 at 0.5 here.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezeRotationX = 16,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
    }

    /// <summary>
    /// Holds the body's values; nothing is simulated.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        /// <summary>
        /// Always the transform's position; in Unity it follows the body's centre of mass.
        /// </summary>
        public Vector3 worldCenterOfMass { get { return transform.position; } }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody
        {
            // Looks on this object only; Unity also finds a body on a parent.
            get { return GetComponent<Rigidbody>(); }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;

        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }
    }

    /// <summary>
    /// Built by the host, which plays the physics engine's part.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Remembers what was played; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            EngineHost.PlayedClips.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            EngineHost.PlayedClips.Add(oneShot);
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
    }

    /// <summary>
    /// A local file path or file:// URL gives a texture of its bytes; any other URL ends with an
    /// error, as with no network.
    /// </summary>
    public class WWW : IDisposable
    {
        public string error { get; private set; }
        public Texture2D texture { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            var path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                texture = new Texture2D { name = path, data = File.ReadAllBytes(path) };
            }
            else
            {
                error = "Cannot connect to destination host";
            }
        }

        public void Dispose()
        {
        }
    }
}
