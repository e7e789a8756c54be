// The Unity player's part: registers the scenes, loads the first one, steps frames and reads the
// commands of shared/DESIGN.md "The host" from standard input, one a line.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 60f;
    static bool running = true;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "InitScene", new LoadSceneParameters());
        Step();
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try { Run(words, line.Trim().Substring(words[0].Length).Trim()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
        }
        if (running)
        {
            Application.Quit();
            for (int i = 0; i < 600 && Engine.Step(Frame); i++) { }
        }
        return 0;
    }

    static void Run(string[] w, string rest)
    {
        switch (w[0])
        {
            case "wait":
                Frames((int)Math.Round(Num(w[1]) * 60));
                break;
            case "click":
                var go = Engine.FindPath(rest);
                var button = go == null ? null : go.GetComponent<Button>();
                if (button == null || !Engine.Click(button)) Console.WriteLine("cannot click " + rest);
                else Frames(1);
                break;
            case "key":
                if (rest != "escape") { Console.WriteLine("unknown key " + rest); break; }
                Engine.PressKey(KeyCode.Escape);
                Frames(1);
                break;
            case "drag":
                float x1 = Num(w[1]), y1 = Num(w[2]), x2 = Num(w[3]), y2 = Num(w[4]);
                Engine.SetMouse(new Vector3(x1, y1, 0), true, true, false);
                Frames(1);
                for (int i = 1; i <= 10 && running; i++)
                {
                    float t = i / 10f;
                    Engine.SetMouse(new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0), false, true, false);
                    Frames(1);
                }
                if (running) { Engine.SetMouse(new Vector3(x2, y2, 0), false, false, true); Frames(1); }
                break;
            case "send":
                var target = GameObject.Find(w[1]);
                if (target == null) { Console.WriteLine("no object " + w[1]); break; }
                target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                Frames(1);
                break;
            case "show":
                var root = rest.Length == 0 ? null : Engine.FindPath(rest);
                if (rest.Length > 0 && root == null) Console.WriteLine("no object " + rest);
                else Console.WriteLine(Engine.Describe(root, root != null).TrimEnd());
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Steps frames of 1/60 s in real time, stopping once the game has quit.</summary>
    static void Frames(int count)
    {
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= count && Step(); i++)
        {
            var ahead = i * Frame * 1000 - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
    }

    static bool Step() => running = running && Engine.Step(Frame);
}
