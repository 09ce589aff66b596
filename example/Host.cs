// The host: does Unity's part. It registers the scenes "MAIN" and "LEVEL", loads "MAIN", and runs
// frames of 1/30 s from typed commands, one a line (see README.md). The first argument names the
// data folder (persistentDataPath).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public static void Main(string[] args)
    {
        // Stops when Application.Quit sets Engine.quit, when input ends, or on the line "quit".
        Start(args.Length > 0 ? args[0] : "data");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    public static void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Engine.scenes["MAIN"] = Scenes.MainScene;
        Engine.scenes["LEVEL"] = Scenes.LevelScene;
        SceneManager.LoadScene("MAIN");
        Frames(2);
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // One number per word after the command, 0 where a word does not parse; a command given
        // too few numbers throws IndexOutOfRangeException.
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        switch (w[0])
        {
            case "click": Click(w[1]); break;
            case "tap": Gesture(new Vector2(n[0], n[1]), new Vector2(n[0], n[1]), 0); break;
            case "drag": Gesture(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), 0); break;
            case "paint": Gesture(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), 6); break;
            case "pinch": Pinch(n[0], n[1]); break;
            case "key": Engine.Frame(null, Enum.Parse<KeyCode>(w[1])); break;
            case "background": Engine.SendToAll("OnApplicationPause", true); break;
            // Seconds to frames at 1/30 s: "wait 0.3" runs 9 frames, and no settling frames
            // follow.
            case "wait": Frames((int)Math.Round(n[0] / Engine.Step)); return;
            case "show": Show(w.Length > 1 ? w[1] : null); return;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        // Three frames after each input let its effects settle before the next line.
        Frames(3);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>NGUI's click: refused when the object has no collider on.</summary>
    static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        BoxCollider collider = target == null ? null : target.GetComponent<BoxCollider>();
        // GameObject.Find sees only active objects, so a button in a hidden panel also counts as
        // missing.
        if (collider == null || !collider.enabled)
        {
            Console.WriteLine("cannot click " + name);
            return;
        }
        // Reaches every MonoBehaviour on the object, such as the UIButtonMessage that
        // Scenes.Button adds.
        target.SendMessage("OnClick");
    }

    /// <summary>Frames for a move of this many pixels, 10 pixels a frame.</summary>
    static int Steps(float distance) => Math.Max(1, (int)Math.Ceiling(distance / 10));

    static Vector2 Lerp(Vector2 a, Vector2 b, float f) => new Vector2(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f);

    /// <summary>One finger down, held still for `hold` more frames, moved 10 pixels a frame, then up.</summary>
    static void Gesture(Vector2 from, Vector2 to, int hold)
    {
        // 400 pixels take 40 moving frames; a tap still takes one.
        int steps = Steps(Vector2.Distance(from, to));
        // hold + 1 still frames put the finger down before it moves; paint's 6 gives 7.
        for (int i = 0; i <= hold; i++) Engine.Frame(new[] { from });
        for (int i = 1; i <= steps; i++) Engine.Frame(new[] { Lerp(from, to, i / (float)steps) });
        Engine.Frame();
    }

    /// <summary>Two fingers about the screen's centre, from d1 to d2 pixels apart, then up.</summary>
    static void Pinch(float d1, float d2)
    {
        int steps = Steps(Math.Abs(d2 - d1));
        for (int i = 0; i <= steps; i++)
        {
            // For "pinch 100 400": 30 steps and 31 frames, the fingers going from x 310 and 410 to
            // 160 and 560, at y 640.
            float d = d1 + (d2 - d1) * i / steps;
            Engine.Frame(new[] { new Vector2(Screen.width / 2 - d / 2, Screen.height / 2), new Vector2(Screen.width / 2 + d / 2, Screen.height / 2) });
        }
        Engine.Frame();
    }

    /// <summary>Each active object under NAME, or all: its path, position and widget state.</summary>
    static void Show(string name)
    {
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            string path = g.name;
            Vector3 at = g.transform.localPosition;
            for (Transform t = g.transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
                // Sums the parents' positions and scales, ignoring z and rotation: (10, 0) under a
                // parent at (100, 0) scaled 2 gives (120, 0).
                at = new Vector3(t.localPosition.x + at.x * t.localScale.x, t.localPosition.y + at.y * t.localScale.y, 0);
            }
            // Slashes on both sides match whole path parts, so "btn" does not match "btn_0".
            if (name != null && !("/" + path + "/").Contains("/" + name + "/")) continue;

            string line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.#}, {2:0.#})", path, at.x, at.y);
            UIWidget widget = g.GetComponent<UIWidget>();
            if (widget is UISprite sprite) line += " sprite=" + sprite.spriteName;
            if (widget is UILabel label) line += " text=\"" + label.text + "\"";
            if (widget is UITexture texture) line += " texture=" + (texture.mainTexture == null ? "none" : texture.mainTexture.width + "x" + texture.mainTexture.height);
            if (widget != null)
            {
                Color c = widget.color;
                line += string.Format(CultureInfo.InvariantCulture, " color=({0:0},{1:0},{2:0}) alpha={3:0.##}", c.r * 255, c.g * 255, c.b * 255, c.a);
                if (!widget.enabled) line += " hidden";
            }
            BoxCollider collider = g.GetComponent<BoxCollider>();
            if (collider != null) line += collider.enabled ? " collider=on" : " collider=off";
            Camera cam = g.GetComponent<Camera>();
            if (cam != null) line += string.Format(CultureInfo.InvariantCulture, " size={0:0.##}", cam.orthographicSize);
            Console.WriteLine(line);
        }
    }
}
