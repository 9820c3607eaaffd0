using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep their singletons in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene that the start builds, as a player does.
/// </summary>
internal static class Play
{
    /// <summary>
    /// Screen pixels of a spot beside the obstacles' path, and of one in it.
    /// </summary>
    public const float SafeX = 1020, SafeY = 100, PathX = 540, PathY = 400;

    public static string Start(int width = 1080, int height = 1920, string folder = null, int seed = 1)
    {
        UnityEngine.Screen.currentResolution = new Resolution { width = width, height = height };
        Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        Engine.Run(0.1f);
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Holds the start screen for one second, so that play starts where the pointer is held.
    /// </summary>
    public static void Begin(float x = SafeX, float y = SafeY)
    {
        Hold(x, y, 1.02f);
        Assert.False(PlayerControllerMove.Instance.isStart);
    }

    /// <summary>
    /// Starts play beside the obstacles' path and plays four seconds there; returns the score, above 0 by then.
    /// </summary>
    public static int Scored()
    {
        Start();
        Begin();
        Engine.Run(4);
        Assert.True(ScoreManager.Instance.score > 0);
        return ScoreManager.Instance.score;
    }

    public static void Hold(float x, float y, float seconds)
    {
        Input.Press(x, y);
        Engine.Run(seconds);
    }

    public static void Lift()
    {
        Input.Lift();
        Engine.Step();
    }

    public static void Click(string name)
    {
        Assert.True(Engine.Click(GameScene.Button(name)), name);
    }

    public static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();

    public static DataBase Saved() => DataHandler.DeSerializerFromFile<DataBase>(DataHandler.filepath);

    public static void Save(string folder, int sound, int highScore)
    {
        Directory.CreateDirectory(Path.Combine(folder, "Save"));
        using (Stream file = File.Create(Path.Combine(folder, "Save", "cache.protobuf")))
        {
            ProtoBuf.Serializer.Serialize(file, new DataBase { Sound = sound, HighScore = highScore });
        }
    }

    /// <summary>
    /// Steps until play halts, for at most the seconds given; true if it did.
    /// </summary>
    public static bool RunUntilHalted(float seconds)
    {
        for (int i = 0; i < seconds / Engine.FixedStep && !PlayerControllerMove.Instance.isStart; i++)
        {
            Engine.Step();
        }
        return PlayerControllerMove.Instance.isStart;
    }
}
