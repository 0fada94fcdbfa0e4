using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene in its own data folder and reads what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "town-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;
    protected GameScene scene;

    protected GameTest()
    {
        Application.persistentDataPath = dataPath;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    // As the example starts: the scene, Easy Save's file if there is one, then frames.
    protected void Start()
    {
        scene = new GameScene();
        scene.Load();
        scene.RunFrames();
    }

    protected Node Tile(int east, int north)
    {
        return scene.Tiles().Find(tile =>
        {
            int[] at = scene.Coordinates(tile.transform.position);
            return at[0] == east && at[1] == north;
        });
    }

    protected void Click(int east, int north)
    {
        Assert.True(scene.ClickTile(east, north));
        scene.RunFrames();
    }

    protected bool Press(Button button)
    {
        bool pressed = scene.Press(button);
        scene.RunFrames();
        return pressed;
    }
}
