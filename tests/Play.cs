// Shared by the tests: a fresh scene from the example, with its own save folder, driven by the example's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected Scene scene;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Console.SetError(TextWriter.Null);
        scene = new Scene(seed: 1);
    }

    // Runs the example's command lines and returns what they print.
    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += scene.Run(line);
        return output;
    }

    protected void StartGame(int level = 1)
    {
        Run("click GameManager BeginStartingGame " + level, "click CanvasManager ShowView GameView", "wait 0.5");
    }

    // The board's rows as `show` prints them, top row first.
    protected string[] Board()
    {
        return scene.Show().Split('\n');
    }

    public void Dispose()
    {
        Engine.DestroyAll();
        // The stand-in's sign-in outlives a scene in this process; the next test starts signed out.
        (UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform)?.SignOut();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
