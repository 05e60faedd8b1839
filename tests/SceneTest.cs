using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and static state, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's play scene with fresh PlayerPrefs and input, and fails a test in which
/// any message or coroutine threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    private readonly int errors = StandInHost.Errors;

    protected Game Play(params string[] prefs)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.requestedLevel = null;
        Console.SetOut(Log);
        Game game = new Game(prefs);
        game.Execute("key none");
        game.Execute("release");
        return game;
    }

    protected static void RunUntil(Game game, Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Game.FrameSeconds)
        {
            game.Run(Game.FrameSeconds);
        }
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    /// <summary>
    /// Rides 2 s, puts a wall ahead and rides 1 s more: the bike hits it.
    /// </summary>
    protected static void HitTheWall(Game game)
    {
        game.Run(2);
        game.Execute("wall");
        game.Run(1);
    }

    protected static BGSound Sound
    {
        get { return GameObject.Find("forSound").GetComponent<BGSound>(); }
    }

    protected static Animation Rider(Game game)
    {
        return game.Bike.chassis.GetComponent<Animation>();
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal(errors, StandInHost.Errors);
    }
}
