// Stand-in for the Unity engine, which does not run here: only the members that the game's scripts
// call, written from those scripts. Engine plays the loop's part; nothing is drawn, simulated or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0f, 1f));
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => N.Quaternion.Identity;

        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>Copies the object's name, tag and active state; the game's prefabs carry no scripts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && Engine.Objects.Remove(gameObject))
            {
                foreach (var script in gameObject.components.OfType<MonoBehaviour>().Where(s => s.awake))
                {
                    script.Call("OnDisable");
                }
            }
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Calls the method of that name, public or not, on each script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
            {
                script.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>Kept as given, so an invalid (zero) quaternion stays invalid.</summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Turns by Euler angles in degrees about the object's own axes.</summary>
        public void Rotate(float x, float y, float z)
        {
            const float radians = MathF.PI / 180f;
            rotation = rotation * N.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians);
        }

        /// <summary>Points the forward axis (+z) at the target, keeping the y axis up.</summary>
        public void LookAt(Transform target)
        {
            var direction = N.Vector3.Normalize((N.Vector3)target.position - position);
            rotation = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(direction.X, direction.Z), -MathF.Asin(direction.Y), 0f);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        internal void Call(string methodName, params object[] arguments)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }
    }

    /// <summary>The engine's loop over the scene's live objects, one call a step.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();

        private static IEnumerable<MonoBehaviour> Scripts()
        {
            return Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>Wakes new scripts (every Awake and OnEnable before any Start), starts them, then
        /// runs FixedUpdate and Update of each started script.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            foreach (var script in Scripts().Where(s => !s.awake))
            {
                script.awake = true;
                script.Call("Awake");
                script.Call("OnEnable");
            }
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (var script in Scripts().Where(s => s.started))
            {
                script.Call("FixedUpdate");
            }
            foreach (var script in Scripts().Where(s => s.started))
            {
                script.Call("Update");
            }
        }

        /// <summary>Destroys every object, leaving an empty scene.</summary>
        public static void Clear()
        {
            foreach (var gameObject in Objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>Held in memory for the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static bool isMobilePlatform => false;
    }

    /// <summary>Stands in for the sound device: it keeps its settings and whether it plays.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    /// <summary>A blank placeholder for a sound file.</summary>
    public class AudioClip : Object
    {
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }
    }
}

// The scripts name these namespaces and use none of them.
namespace UnityEngine.Audio
{
}

namespace UnityEngine.UI
{
}
