using Xunit;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the host does, in its own GAME_DATA_DIR, and steps frames of 1/60 s;
/// what the game logs is kept in Log.
/// </summary>
public sealed class GameRun : IDisposable
{
    public const float Frame = 1f / 60f;
    public readonly string Dir;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    bool running = true;

    /// <summary>prefs: PlayerPrefs set before the start, e.g. the guide marked complete.</summary>
    public GameRun(string scene = "InitScene", string dir = null, params (string key, string value)[] prefs)
    {
        Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
        Environment.SetEnvironmentVariable("GAME_CONTENT_DIR", Path.Combine(Dir, "content"));
        Engine.Reset();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetString(key, value);
        }
        Console.SetOut(log);
        Scenes.Register();
        SceneManager.LoadScene(scene, new LoadSceneParameters());
        Step();
    }

    /// <summary>A new game past the privacy dialog, on the game scene.</summary>
    public static GameRun InGame(string dir = null, params (string key, string value)[] prefs)
    {
        var run = new GameRun("InitScene", dir, prefs.Append(("msg.game.first.agree.privacy", "True")).ToArray());
        run.Until(() => GameObject.Find("SceneView") != null && GameObject.Find("DialogFactory") != null);
        run.Wait(0.1f);
        return run;
    }

    /// <summary>The game reads its flags with bool.Parse, so they are stored as "True".</summary>
    public static readonly (string, string) GuideDone = ("msg.game.novice.complete", "True");

    public string Log => log.ToString();

    public bool Step() => running = running && Engine.Step(Frame);

    public void Wait(float seconds)
    {
        for (int i = 0; i < seconds * 60 && Step(); i++)
        {
        }
    }

    /// <summary>Steps frames until the condition holds (real time passes too, for Task.Delay).</summary>
    public void Until(Func<bool> condition, float seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end && Step(), "timed out; log:\n" + Log);
            Thread.Sleep(1);
        }
    }

    public GameObject Find(string path) => Engine.FindPath(path);

    public bool Click(string path)
    {
        var go = Engine.FindPath(path);
        bool clicked = go != null && Engine.Click(go.GetComponent<Button>());
        Step();
        return clicked;
    }

    /// <summary>Hires the first manager offered in a slot's dialog, as the player does, and closes it.</summary>
    public void Hire(string slot)
    {
        const string dialog = "UICanvas/ManagerDialog(Clone)";
        Assert.True(Click(slot));
        Assert.True(Click(dialog + "/AssignBtn"));
        Assert.True(Click(dialog + "/CloseBtn"));
        Until(() => Find(dialog) == null);
    }

    public string Show(string path = null) => Engine.Describe(path == null ? null : Engine.FindPath(path));

    /// <summary>The text shown at the path; null while no such object exists.</summary>
    public string Text(string path) => Engine.FindPath(path)?.GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Quits as the player does; the game saves in OnDestroy.</summary>
    public void Quit()
    {
        Application.Quit();
        while (Step())
        {
        }
    }

    public void Dispose()
    {
        if (running)
        {
            Quit();
        }
        Console.SetOut(console);
    }
}

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}
