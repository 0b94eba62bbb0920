// The start: plays the Unity engine's part for the game's scripts. It builds the scenes in code
// (Scenes), loads scene 0, runs frames of 0.02 s and takes typed commands from standard input, one
// a line, until the input ends or Application.Quit is called. The argument is the screen width.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 1280);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start(int screenWidth)
    {
        Screen.width = screenWidth;
        Scenes.Register();
        Application.LoadLevel(0);
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command, then a frame; wait, turn and show run their own frames or none.</summary>
    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ');
        try
        {
            switch (w[0])
            {
                case "": return;
                case "show": Show(); return;
                case "wait":
                    for (int i = (int)Math.Round(Number(w[1]) / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
                    return;
                case "turn":
                    // Physics turns a body over several frames: at most 30 degrees a frame here.
                    Transform body = Find(w[1]).transform;
                    for (float left = Number(w[2]), step; left != 0; left -= step)
                    {
                        step = Math.Clamp(left, -30f, 30f);
                        body.Rotate(0, 0, step);
                        Engine.Frame(FrameTime);
                    }
                    return;
                case "click": Find(Rest(w, 1, w.Length)).GetComponent<Button>().onClick.Invoke(); break;
                case "key": Engine.Key(Key(w[1]), null); break;
                case "hold": Engine.Key(Key(w[1]), true); break;
                case "release": Engine.Key(Key(w[1]), false); break;
                case "move": Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
                case "touch": Meet(w, true); break;
                case "part": Meet(w, false); break;
                default: Engine.Send(Find(w[0]), w[1], w.Length > 2 ? Rest(w, 2, w.Length) : null); break;
            }
            Engine.Frame(FrameTime);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// Two objects' colliders meet (OnTriggerEnter) or part (OnCollisionExit) on both sides, as physics
    /// would report it; a disabled collider reports nothing. Names may hold spaces.
    /// </summary>
    static void Meet(string[] w, bool meet)
    {
        for (int i = 2; i < w.Length; i++)
        {
            GameObject a = GameObject.Find(Rest(w, 1, i)), b = GameObject.Find(Rest(w, i, w.Length));
            if (a == null || b == null) continue;
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled) return;
            Engine.Send(a, meet ? "OnTriggerEnter" : "OnCollisionExit", meet ? cb : new Collision { transform = b.transform });
            Engine.Send(b, meet ? "OnTriggerEnter" : "OnCollisionExit", meet ? ca : new Collision { transform = a.transform });
            return;
        }
        throw new ArgumentException("no active objects " + Rest(w, 1, w.Length));
    }

    static void Show()
    {
        foreach (GameObject root in Engine.roots.ToList()) Show(root, root.name);
        SmoothFollow camera = Camera.main == null ? null : Camera.main.GetComponent<SmoothFollow>();
        if (camera != null && camera.target)
            Console.WriteLine("bike body at " + camera.target.position + ", moving " + camera.target.GetComponent<Rigidbody>().velocity
                + "; camera at " + camera.transform.position);
    }

    static void Show(GameObject go, string path)
    {
        if (!go.activeSelf) return;
        if (go.GetComponent<Text>() != null) Console.WriteLine(path + ": " + go.GetComponent<Text>().text);
        if (go.GetComponent<Slider>() != null) Console.WriteLine(path + ": " + go.GetComponent<Slider>().value.ToString("F2", CultureInfo.InvariantCulture));
        if (go.name.StartsWith("dialog")) Console.WriteLine(path + ": shown");
        foreach (Transform child in go.transform) Show(child.gameObject, path + "/" + child.gameObject.name);
    }

    static GameObject Find(string path) { return GameObject.Find(path) ?? throw new ArgumentException("no active object " + path); }

    static string Rest(string[] w, int from, int to) { return string.Join(" ", w.Skip(from).Take(to - from)); }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s); }
}
