// Stand-in for the Unity engine, not the engine: the members that src/ calls, plus the frame loop
// (Engine) that the example drives. It keeps state only: no picture, sound, animation or device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 a, float f) => (N.Vector3)a * f;
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
        internal static Quaternion Euler(Vector3 e) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.PI / 180, e.x * Mathf.PI / 180, e.z * Mathf.PI / 180) };
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time { public static float time, deltaTime; }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject clones here (any other Object fails the cast), its children are not
        /// copied, and each component is a shallow member copy; Unity clones any Object with its
        /// whole hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var src = original as GameObject;
            var g = new GameObject(src.name + "(Clone)") { tag = src.tag };
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                g.components.Add(copy);
            }
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g as T;
        }

        public static void Destroy(Object obj, float t) => Engine.Run((GameObject)obj, Engine.Later(t, () => Engine.Remove((GameObject)obj)));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool alive = true;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() => typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsInterface ? components.OfType<T>().FirstOrDefault()
            : throw new ArgumentException(typeof(T).Name + " is neither a Component nor an interface, so GetComponent cannot look for it");
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Deactivating sends OnDisable, but activating sends no OnEnable and children keep
        /// running, unlike Unity, which sends OnEnable and deactivates the whole hierarchy.
        /// </summary>
        public void SetActive(bool value) { if (active && !value) Engine.SendAll(this, "OnDisable"); active = value; }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.active && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.active && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c) return c;
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(gameObject, routine);
        public void Invoke(string methodName, float time) => Engine.Run(gameObject, Engine.Later(time, () => Engine.Send(this, methodName)));
    }

    public class Transform : Component
    {
        N.Vector3 local;
        N.Quaternion localRotation = N.Quaternion.Identity;
        Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position; var r = rotation;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }

        public Vector3 position
        {
            get => up == null ? local : up.position + (Vector3)N.Vector3.Transform(local, up.rotation.q);
            set => local = up == null ? value : N.Vector3.Transform(value - up.position, N.Quaternion.Inverse(up.rotation.q));
        }

        public Quaternion rotation
        {
            get => new Quaternion { q = up == null ? localRotation : up.rotation.q * localRotation };
            set => localRotation = up == null ? value.q : N.Quaternion.Inverse(up.rotation.q) * value.q;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers).q;
        public Vector3 TransformDirection(Vector3 v) => N.Vector3.Transform(v, rotation.q);

        public void LookAt(Vector3 point)
        {
            var d = point - position;
            rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / Mathf.PI));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal bool landed;
    }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }
    public class Collision { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Stays true after Play until Stop, since no clip ends it, while Unity's turns false when
        /// a clip finishes.
        /// </summary>
        public bool isPlaying;
        /// <summary>Seconds since Play; the engine moves it on each frame.</summary>
        public float time;
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
        public void StopPlayback() { }
    }

    public class Material : Object { public Material(string name) { this.name = name; } }
    public class MeshRenderer : Component { public Material material; }

    public class Camera : Component
    {
        /// <summary>
        /// Takes the first active object with a Camera and ignores the MainCamera tag that Unity
        /// requires.
        /// </summary>
        public static Camera main => Engine.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.gameObject.activeSelf);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // 60 degrees of view, on a 1920 x 1080 screen
            var v = N.Vector3.Transform(p - transform.position, N.Quaternion.Inverse(transform.rotation.q));
            var f = 540 / MathF.Tan(MathF.PI / 6);
            return new Vector3(960 + f * v.X / v.Z, 540 + f * v.Y / v.Z, v.Z);
        }
    }

    public enum KeyCode { R }

    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouse0;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouse0;
        /// <summary>
        /// An unknown axis gives 0 here and values come back unsmoothed, while Unity throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "playerprefs.txt");

        static string loaded;
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Load()
        {
            if (loaded != path) prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            loaded = path;
            return prefs;
        }

        public static int GetInt(string key) => Load().GetValueOrDefault(key);

        /// <summary>
        /// Writes the file at once, where Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Load()[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Handheld { public static int vibrations; public static void Vibrate() => vibrations++; }
    public static class Application { public static bool quitting; public static void Quit() => quitting = true; }
    public class AndroidJavaObject { }
    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    /// <summary>The engine's part: the scene's objects, the frame loop, coroutines and messages.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        static List<(GameObject owner, IEnumerator routine, float at)> routines = new List<(GameObject, IEnumerator, float)>();

        public static void Reset()
        {
            objects.Clear(); routines.Clear();
            Time.time = 0; Input.keysDown.Clear(); Input.mouse0 = false; Input.axes.Clear();
            Handheld.vibrations = 0; Application.quitting = false;
            PlayerPrefs.path = Path.GetTempFileName();
        }

        /// <summary>
        /// New behaviours get Awake and Start only at the next Frame, not when added as in Unity,
        /// and FixedUpdate runs exactly once per frame whatever the step.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            var fresh = Behaviours().Where(b => !b.awoken).ToList();
            foreach (var b in fresh) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in fresh) Send(b, "Start");
            foreach (var b in Behaviours()) Send(b, "FixedUpdate");
            foreach (var body in objects.ToList().Where(g => g.activeSelf).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.landed))
                Fall(body, dt);
            foreach (var audio in objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying))
                audio.time += dt;
            foreach (var b in Behaviours()) Send(b, "Update");
            foreach (var r in routines.Where(r => !r.owner.alive || Time.time >= r.at).ToList())
            {
                routines.Remove(r);
                if (r.owner.alive) Run(r.owner, r.routine);
            }
            Input.keysDown.Clear();
        }

        /// <summary>
        /// Bodies meet nothing but a level plane at the first Ground object's height and stop dead
        /// there; the Collision passed carries no data.
        /// </summary>
        static void Fall(Rigidbody body, float dt)
        {
            body.velocity += Physics.gravity * dt;
            var t = body.transform;
            t.position += body.velocity * dt;
            var ground = GameObject.FindGameObjectWithTag("Ground");
            if (ground == null || t.position.y > ground.transform.position.y) return;
            t.position = new Vector3(t.position.x, ground.transform.position.y, t.position.z);
            body.velocity = new Vector3();
            body.landed = true;
            SendAll(body.gameObject, "OnCollisionEnter", new Collision());
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>());

        internal static void Run(GameObject owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static IEnumerator Later(float t, Action action)
        {
            yield return new WaitForSeconds(t);
            action();
        }

        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!b.gameObject.alive) return;
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void SendAll(GameObject g, string message, params object[] args)
        {
            foreach (var b in g.GetComponents<MonoBehaviour>().Where(b => b.awoken)) Send(b, message, args);
        }

        /// <summary>
        /// Sends OnDisable but no OnDestroy, which Unity also sends.
        /// </summary>
        internal static void Remove(GameObject g)
        {
            if (!g.alive) return;
            foreach (var c in g.transform.children.ToList()) Remove(c.gameObject);
            if (g.activeSelf) SendAll(g, "OnDisable");
            g.alive = false;
            objects.Remove(g);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Button : Component { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>One builder a build index, handed in by the program that runs the game.</summary>
        public static Action[] builders;

        /// <summary>
        /// Clears and builds at once, while Unity finishes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in Engine.objects.ToList()) Engine.Remove(g);
            builders[sceneBuildIndex]();
        }
    }
}
