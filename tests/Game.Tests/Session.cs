using System.IO;
using IceEngine.Patterns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's player on the scene "Main", as the program does, and plays commands through it.
class Session
{
    /// <summary>
    /// Registers the scenes once, before any session starts.
    /// </summary>
    static Session() { Scenes.Register(); }

    readonly StringWriter output = new StringWriter();
    public readonly Player Player;

    public Session(bool keepPrefs = false)
    {
        // Each session starts from an empty save, unless keepPrefs is set to act as a restart.
        if (!keepPrefs) File.Delete("PlayerPrefs.txt");
        CountDownShow.startCountDown = false;
        // Drops a GameMediator left on the shared facade by an earlier session.
        Facade.Instance.RemoveMediator(new GameMediator().MediatorName);
        Player = new Player(output);
        Player.Start("Main");
        // Runs one frame so the scene's start code runs before the first command.
        Player.Frames(1);
    }

    // What the commands printed; a script exception fails the test.
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) Player.Command(command);
        Assert.Equal(0, Engine.Errors);
        // Strips \r so expectations written with \n match.
        return output.ToString().Replace("\r", "");
    }

    public static bool Active(string path)
    {
        return GameObject.Find(path) != null;
    }

    // Plays car 0 until the race runs.
    public static Session Race()
    {
        var s = new Session();
        s.Do("click play", "click playBtn", "wait 1", "tap", "wait 4");
        Assert.Equal(Game.ST_RUN, Game.Instance.state);
        return s;
    }
}
