/*
 * Checks the rules that the game's jobs depend on: when the best score is saved, how an obstacle
 * scores and goes back to its pool, when obstacle 11 drops its piece, how far the sweeping pieces
 * travel, why broken holds do not count and the silence with sound off. Each test starts its own
 * scene through Play and then steps the engine directly or changes a field of a singleton to set
 * up the case it checks.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: saving the best, scoring, the pool, the pieces' bounds, the holds and the sound switch.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// True while play is stopped; the hold tests watch it flip.
    /// </summary>
    private static bool Halted => PlayerControllerMove.Instance.isStart;

    [Fact]
    public void ReplaceScoreSavesOnlyANewBestWithTheSoundSetting()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Save(folder, 2, 5);
        Play.Start(folder: folder);
        ScoreManager scores = ScoreManager.Instance;

        // A score equal to the saved best of 5 must leave both the score and the file as they
        // were.
        scores.score = 5;
        scores.ReplaceScore();
        Assert.Equal(5, scores.score);
        Assert.Equal((2, 5), (Play.Saved().Sound, Play.Saved().HighScore));

        // Only a higher score (6 against 5) is written, the stored Sound of 2 is written back with
        // it, and the score goes back to 0.
        scores.score = 6;
        scores.ReplaceScore();
        Assert.Equal(0, scores.score);
        Assert.Equal((2, 6), (Play.Saved().Sound, Play.Saved().HighScore));
    }

    [Fact]
    public void AnObstacleScoresOnceThenReturnsToThePoolBelowFifty()
    {
        Play.Start();
        Play.Begin();
        Engine.Step();
        SpwanObstacle spawner = SpwanObstacle.Instance;
        // With time at 1000 no further timed spawn is expected, so exactly one obstacle is active
        // from here on.
        spawner.time = 1000;
        GameObject obstacle = Assert.Single(spawner.RecycleList);

        // After 2.5 s the obstacle has passed the player and scored once.
        Engine.Run(2.5f);
        Assert.Equal(1, ScoreManager.Instance.score);
        // At 4.5 s it is still active, yet the score stays at 1, so passing scores only once.
        Engine.Run(2);
        Assert.True(obstacle.activeSelf);
        Assert.Equal(1, ScoreManager.Instance.score);

        // By 5.5 s it has been deactivated and reset to local zero, and it is removed from both
        // lists.
        Engine.Run(1);
        Assert.False(obstacle.activeSelf);
        Assert.Equal(Vector3.zero.ToString(), obstacle.transform.localPosition.ToString());
        Assert.Empty(spawner.RecycleList);
        Assert.Empty(spawner.RecycleObstaclelist);
        Assert.Equal(17, spawner.GameObjectList.Count);
    }

    [Fact]
    public void Obstacle11FallsOnlyInsideItsWindowAndComesBackOnRecycle()
    {
        Play.Start();
        Play.Begin();
        // The obstacle is taken from the pool by its cloned name, then up to 3000 steps are run
        // until it is spawned and active.
        GameObject obstacle = SpwanObstacle.Instance.ObjectPool.Find("11(Clone)").gameObject;
        for (int i = 0; i < 3000 && !obstacle.activeSelf; i++)
        {
            Engine.Step();
        }
        Assert.False(Halted);
        Obstacle11[] pieces = obstacle.GetComponentsInChildren<Obstacle11>();

        // The player is 3 across from the piece at x 2, and 7 from the one at x -2.
        while (obstacle.transform.position.y > Play.Get<Transform>("/Scene/Player").position.y + 15.1f)
        {
            Engine.Step();
        }
        // Until the obstacle comes within 15.1 of the player's height, neither piece has moved
        // down.
        Assert.Equal(0, pieces[0].transform.localPosition.y);
        Assert.Equal(0, pieces[1].transform.localPosition.y);
        Engine.Run(0.5f);
        Assert.Equal(0, pieces[0].transform.localPosition.y);
        // Half a second later only pieces[1], the piece at x 2 that is nearer the player, has
        // dropped below -1.
        Assert.True(pieces[1].transform.localPosition.y < -1);

        // Play must survive the drop for up to 5 s, and by then the obstacle must have been
        // recycled.
        Assert.False(Play.RunUntilHalted(5) || obstacle.activeSelf);
        // Recycling puts the dropped piece back at its starting local position.
        Assert.Equal("(2.00, 0.00, 0.00)", pieces[1].transform.localPosition.ToString());
    }

    [Fact]
    public void SweepingPiecesTurnAtTheirBounds()
    {
        Play.Start();
        Play.Begin();
        SpwanObstacle.Instance.time = 1000;
        int[] prefabs = { 4, 6, 8, 9 };
        Transform[] pieces = new Transform[prefabs.Length];
        float[] lowest = new float[prefabs.Length];
        float[] highest = new float[prefabs.Length];
        for (int i = 0; i < prefabs.Length; i++)
        {
            SpwanObstacle.Instance.SpwanObstacles(prefabs[i]);
            GameObject obstacle = GameObject.Find("/Scene/Spawner/" + prefabs[i] + "(Clone)");
            // Turning on isMove makes the obstacles move at once, without waiting for their usual
            // trigger.
            obstacle.GetComponent<ObstacleDown>().isMove = true;
            pieces[i] = obstacle.transform.GetChild(0);
            lowest[i] = highest[i] = pieces[i].localPosition.x;
        }
        // Obstacle6's piece starts at depth 1, where its bounds are -0.9 and 3.7.
        pieces[1].localPosition = new Vector3(0, 0, 1);

        // 650 steps are enough for each piece to reach both of its bounds.
        for (int step = 0; step < 650; step++)
        {
            Engine.Step();
            for (int i = 0; i < prefabs.Length; i++)
            {
                lowest[i] = System.Math.Min(lowest[i], pieces[i].localPosition.x);
                highest[i] = System.Math.Max(highest[i], pieces[i].localPosition.x);
            }
        }
        Assert.False(Halted);
        // Obstacle4 wraps past 15.75 to -14.25, Obstacle6 turns past 3.7 and -0.9 at its own depth, Obstacle8
        // wraps past 14 to -10, Obstacle9 turns past 8 and -8; each overshoots by one step at most.
        Assert.Equal((-14.25f, 15.8f), (lowest[0], highest[0]), new Rounded(0.1f));
        Assert.Equal((-0.9f, 3.7f), (lowest[1], highest[1]), new Rounded(0.1f));
        // Depth stays at 1, so the sweep changes only x.
        Assert.Equal(1, pieces[1].localPosition.z);
        Assert.Equal((-10f, 14f), (lowest[2], highest[2]), new Rounded(0.1f));
        Assert.Equal((-8f, 8f), (lowest[3], highest[3]), new Rounded(0.1f));
    }

    [Fact]
    public void BrokenHoldsNeitherStartNorResumePlay()
    {
        Play.Start();
        // 0.6 + 0.6 = 1.2 s of holding in total, but the lift in between resets the count, so play
        // must not start.
        Play.Hold(Play.SafeX, Play.SafeY, 0.6f);
        Play.Lift();
        Play.Hold(Play.SafeX, Play.SafeY, 0.6f);
        Assert.True(Halted);
        // This makes the second hold 1.1 s without a break, past one second.
        Engine.Run(0.5f);
        Assert.False(Halted);

        Play.Lift();
        Assert.True(Halted);
        // Two 1.5 s holds with a lift in between add up to more than two seconds but do not resume
        // play.
        Play.Hold(Play.SafeX, Play.SafeY, 1.5f);
        Play.Lift();
        Play.Hold(Play.SafeX, Play.SafeY, 1.5f);
        Assert.True(Halted);
        // 1.5 + 0.6 = 2.1 s without a break does resume.
        Engine.Run(0.6f);
        Assert.False(Halted);
    }

    [Fact]
    public void WithTheSoundOffNeitherTheClickNorTheDieSoundPlays()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Sound 2 means music off; starting on the path leads to a crash with no sound from the
        // click or the crash.
        Play.Save(folder, 2, 0);
        Play.Start(folder: folder);
        Play.Begin(Play.PathX, Play.PathY);
        Assert.True(Play.RunUntilHalted(20));
        Assert.Equal("呜呜呜，游戏结束啦！", ScoreManager.Instance.Clicking.text);
        Assert.False(SoundManager.Instance.Clicking.isPlaying);
        Assert.False(SoundManager.Instance.Die.isPlaying);
    }

    /// <summary>
    /// Compares float pairs so that the sweep bounds can overshoot by up to one step.
    /// </summary>
    private class Rounded : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        private readonly float tolerance;

        public Rounded(float tolerance)
        {
            this.tolerance = tolerance;
        }

        public bool Equals((float, float) a, (float, float) b) =>
            System.Math.Abs(a.Item1 - b.Item1) <= tolerance && System.Math.Abs(a.Item2 - b.Item2) <= tolerance;

        /// <summary>
        /// A fixed hash gives every pair the same hash code, so a match is decided by the tolerance
        /// in Equals alone.
        /// </summary>
        public int GetHashCode((float, float) value) => 0;
    }
}
