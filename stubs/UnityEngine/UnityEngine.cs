// A plain stand-in for the Unity engine API, not the engine: only the members that the scripts in
// src/ call and the few that the host needs. There is no physics engine, renderer or audio; the
// host moves objects, sends the trigger messages and plays the frame loop with Host.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Cursor
    {
        public static bool visible;
    }

    public static class Application
    {
        /// <summary>
        /// A settable static pointing at the local application data folder; Unity's is read-only
        /// and gives a folder of the application's own.
        /// </summary>
        public static string persistentDataPath =
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName;
        public static bool hasQuit;

        /// <summary>
        /// Only sets a flag here; in a built Unity player Quit ends the application.
        /// </summary>
        public static void Quit() { hasQuit = true; }
    }

    public class Object
    {
        public static void Destroy(Component component)
        {
            // Removes the component at once; Unity destroys it only after the current frame's
            // update loop.
            component.gameObject.components.Remove(component);
            Host.behaviours.Remove(component as MonoBehaviour);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, private ones too, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A method name that no component has is skipped silently, where Unity by default logs
            // an error for a message without a receiver.
            foreach (var component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>
    /// Without rotation or scale: a child keeps its offset from its parent, so it moves with it.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Vector3 local;
        private Transform parentTransform;

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                parentTransform = value;
                position = world;
            }
        }

        public void Translate(Vector3 translation) { position += translation; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Host.Resume(routine); }

        public void Invoke(string methodName, float time) { StartCoroutine(CallLater(methodName, time)); }

        private IEnumerator CallLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Not moved by its velocity: the host moves bodies. Mass 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// The engine's frame loop, played by the host.
    /// </summary>
    public static class Host
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<(double at, IEnumerator routine)> waiting = new List<(double, IEnumerator)>();
        // A double, so that the float steps and waits add up exactly.
        private static double time;

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            time += seconds;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var method in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (var behaviour in behaviours.ToArray())
                {
                    behaviour.Call(method);
                }
            }
            // Waiting routines resume after LateUpdate here; Unity resumes a WaitForSeconds
            // coroutine after Update and before LateUpdate.
            foreach (var entry in waiting.ToArray())
            {
                if (entry.at <= time)
                {
                    waiting.Remove(entry);
                    Resume(entry.routine);
                }
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
            }
        }

        internal static void Unload()
        {
            behaviours.Clear();
            waiting.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Only its alpha is kept. There is no time scale, so ignoreTimeScale changes nothing.
    /// </summary>
    public class Image : MonoBehaviour
    {
        public float alpha = 1;
        private float from, target, duration, elapsed;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            from = this.alpha;
            target = alpha;
            this.duration = duration;
            elapsed = 0;
            if (duration <= 0)
            {
                this.alpha = alpha;
            }
        }

        void Update()
        {
            if (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                alpha = from + (target - from) * Math.Min(elapsed / duration, 1);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Scenes are not rebuilt: loading one records its name and unloads the objects of the last.
    /// </summary>
    public static class SceneManager
    {
        private static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // The change takes effect at once, dropping every behaviour and waiting routine;
            // Unity's LoadScene completes only in the next frame.
            active.name = sceneName;
            Host.Unload();
        }
    }
}
