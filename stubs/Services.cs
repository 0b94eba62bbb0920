// A stand-in for the Unity engine: time, input, scenes, prefs, logging, files, the Java side of ads
// and links, and components that keep what they are asked (no physics, sound or rendering).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1280;
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key) || Engine.down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }

        /// <summary>Empties the scene and builds scene index with the host's builder.</summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Engine.Load(index);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
    }

    /// <summary>Kept in playerprefs.txt in the working directory, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, int> values = System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.WriteLine("LogError: " + message); }
    }

    /// <summary>The Java side isn't here: a call prints the class, the method and its arguments.</summary>
    public class AndroidJavaClass
    {
        string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string method, params object[] args)
        {
            Console.WriteLine("Android " + className + "." + method + "(" + string.Join(", ", args) + ")");
        }
    }

    /// <summary>
    /// Reads the file on a worker thread, which takes a little time as a download does; until it is
    /// done, texture is a placeholder. A file that isn't there gives no texture. Dispose has nothing
    /// to release.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly Texture2D placeholder = new Texture2D();
        readonly Task<Texture2D> download;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            download = Task.Delay(10).ContinueWith(t => System.IO.File.Exists(path) ? new Texture2D() : null);
        }

        public bool isDone { get { return download.IsCompleted; } }

        public Texture2D texture { get { return isDone ? download.Result : placeholder; } }

        public void Dispose() { }
    }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Transform transform;
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>Forces change velocity and angular velocity; nothing moves the body.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public class ParticleSystem : Component
    {
        public int emitted;

        public void Emit(int count) { emitted += count; }
    }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                return Engine.roots.Where(g => g.activeSelf && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }
    }
}
