// Stand-in for the Unity engine, only as far as the scripts in src/ call it: no renderer and no real
// sound. The host builds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, unlike Unity, which appends (Clone) to it.
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.position = position;
            foreach (Component c in original.components)
            {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            Engine.scene.Add(clone);
            Engine.Awake(clone);
            return clone;
        }

        // At the end of the frame in which t more seconds have passed; the earliest call wins.
        public static void Destroy(GameObject obj, float t = 0f)
        {
            float due = Time.time + t;
            if (!Engine.dying.TryGetValue(obj, out float earlier) || due < earlier)
                Engine.dying[obj] = due;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.scene.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new();
        public List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) => this.name = name;

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake here, unlike Unity, which runs Awake as the component is added; this stub
            // calls it only on scene load and on Instantiate.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float k = maxDistanceDelta / (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return k >= 1 ? target : new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random generator = new();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public enum KeyCode { UpArrow, Escape }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static KeyCode? pressed, down;
        static int taps;

        public static int touchCount { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down == key;

        /// <summary>
        /// The index is ignored and every touch is in the Began phase, unlike Unity, where each
        /// touch has its own phase.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };

        // The host's side: seen in the next frame only.
        public static void Press(KeyCode key) => pressed = key;

        public static void Tap() => taps = 1;

        internal static void NextFrame()
        {
            (down, touchCount) = (pressed, taps);
            (pressed, taps) = (null, 0);
        }
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector3 velocity;

        // Mass 1
        public void AddForce(Vector3 force, ForceMode2D mode)
        {
            velocity.x += force.x;
            velocity.y += force.y;
        }
    }

    // An axis-aligned box, centred on the transform.
    public class Collider2D : Behaviour
    {
        public Vector3 size;
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Treated as a box of its size, unlike Unity's CircleCollider2D, which is round and has a
    /// radius.
    /// </summary>
    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    // No sound device: playing writes a line naming the clip.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play()
        {
            if (!AudioListener.pause)
                Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Application
    {
        // Ends the host's loop, not the process.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    // Google Play Games serves it: a line for each call, and success.
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"Play Games: score {score} to {board}");
            callback(true);
        }

        public static void ShowLeaderboardUI() => Console.WriteLine("Play Games: leaderboard shown");

        public static void ShowAchievementsUI() => Console.WriteLine("Play Games: achievements shown");
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute { }

    // The engine's loop, driven by the host.
    public static class Engine
    {
        public const float step = 0.02f;
        public static List<GameObject> scene = new();
        internal static Dictionary<GameObject, float> dying = new();
        static HashSet<(GameObject, GameObject)> touching = new();

        internal static void Load(GameObject[] objects)
        {
            scene = objects.ToList();
            dying.Clear();
            touching.Clear();
            foreach (GameObject go in objects)
                Awake(go);
        }

        internal static void Awake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Call(c, "Awake");
        }

        // In Unity's order: Start, physics while time runs, Update.
        public static void Frame()
        {
            Input.NextFrame();
            Time.time += step * Time.timeScale;
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (Component c in Live().Where(c => c.started))
                    Call(c, "FixedUpdate");
                Physics(step * Time.timeScale);
            }
            foreach (Component c in Live().Where(c => c.started))
                Call(c, "Update");
            foreach (GameObject go in dying.Where(d => d.Value <= Time.time).Select(d => d.Key).ToArray())
            {
                scene.Remove(go);
                dying.Remove(go);
            }
        }

        static Component[] Live() => scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToArray();

        static void Physics(float dt)
        {
            foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position.x += body.velocity.x * dt;
                body.transform.position.y += body.velocity.y * dt;
            }
            GameObject[] live = scene.Where(g => g.activeSelf).ToArray();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    GameObject a = live[i], b = live[j];
                    // Every newly overlapping pair of active objects gets OnCollisionEnter2D, with
                    // or without a Rigidbody2D, and nothing pushes them apart; Unity sends it only
                    // where a Rigidbody2D takes part and keeps solid bodies from passing through
                    // each other.
                    if (!Overlap(a, b))
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        foreach ((GameObject self, GameObject other) in new[] { (a, b), (b, a) })
                            foreach (MonoBehaviour m in self.components.OfType<MonoBehaviour>().ToArray())
                                Call(m, "OnCollisionEnter2D", new Collision2D { gameObject = other });
                }
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return a.components.OfType<Collider2D>().Any(ca => ca.enabled && b.components.OfType<Collider2D>().Any(cb => cb.enabled
                && Math.Abs(p.x - q.x) * 2 < ca.size.x + cb.size.x && Math.Abs(p.y - q.y) * 2 < ca.size.y + cb.size.y));
        }

        // Magic methods are found by name, private ones included.
        static void Call(Component c, string method, params object[] args) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
    }
}

namespace UnityEngine.Audio
{
}

namespace UnityEngine.UI
{
    public class Image
    {
        public Sprite sprite;
    }

    public class Button
    {
        public Image image;
    }

    public class Text
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Registered by the host, as the editor lists the scenes.
        public static Dictionary<int, Func<GameObject[]>> builders = new();

        /// <summary>
        /// The scene is built and awakened at once, unlike Unity, where LoadScene completes in the
        /// next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(builders[sceneBuildIndex]());
    }
}
