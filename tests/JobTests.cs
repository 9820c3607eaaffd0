/*
 * Runs the game's main jobs through the scene that Play.Start builds: starting, the sound switch,
 * the best-score panel, play itself, pausing, crashing, going back to the start screen, fitting
 * the screen and the audio button. Each test starts a scene with a fixed random seed and a save
 * folder. It then moves the game on with holds, lifts and clicks that step the engine, and checks
 * the game's singletons, the save file and objects looked up by path. The hold times are set just
 * under or just over one second (to start) and two seconds (to resume), so 0.9, 1.02, 1.9 and 2.02
 * keep coming back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the scene as the start builds it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// True while play is stopped: on the start screen, after a lift and after a crash; a long
    /// enough hold makes it false.
    /// </summary>
    private static bool Halted => PlayerControllerMove.Instance.isStart;

    /// <summary>
    /// The prompt text that the pause and crash tests read and watch fade.
    /// </summary>
    private static Text Tip => ScoreManager.Instance.Clicking;

    [Fact]
    public void FirstStartSavesDefaultsAndEachStartLoadsTheFile()
    {
        // With no folder given, Start uses a new empty temporary folder, so the game must write
        // the defaults itself: Sound 1 (music on) and best score 0.
        string folder = Play.Start();
        Assert.Equal((1, 0), (Play.Saved().Sound, Play.Saved().HighScore));
        Assert.True(SoundManager.Instance.Background.isPlaying);

        // Writes Sound 2 (music off) and best 7 into the same folder, so the second start must
        // load them rather than the defaults.
        Play.Save(folder, 2, 7);
        Play.Start(folder: folder);
        Assert.Equal(7, PlayerPrefs.GetInt("score"));
        Assert.False(SoundManager.Instance.isOpen);
        Assert.Equal("SoundClosed", Play.Get<Image>("/Canvas/StartPanel/SoundButton").sprite.name);
    }

    [Fact]
    public void SoundButtonFlipsMusicAndSavesItKeepingTheBest()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Save(folder, 1, 5);
        Play.Start(folder: folder);
        Image sprite = Play.Get<Image>("/Canvas/StartPanel/SoundButton");

        // Each click must flip the music and rewrite the save with the new Sound value, while the
        // best of 5 stays unchanged.
        Play.Click("SoundButton");
        Assert.False(SoundManager.Instance.Background.isPlaying);
        Assert.Equal("SoundClosed", sprite.sprite.name);
        Assert.Equal((2, 5), (Play.Saved().Sound, Play.Saved().HighScore));

        Play.Click("SoundButton");
        Assert.True(SoundManager.Instance.Background.isPlaying);
        Assert.Equal("SoundOpen", sprite.sprite.name);
        Assert.Equal((1, 5), (Play.Saved().Sound, Play.Saved().HighScore));
    }

    [Fact]
    public void HighScorePanelShowsTheBestAndBlocksTheHoldUntilClosed()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Save(folder, 1, 4);
        Play.Start(folder: folder);

        Play.Click("HighScoreButton");
        Assert.Equal("4", Play.Get<Text>("/Canvas/StartPanel/HighScorePanel/HighScore").text);
        // A 1.5 s hold is longer than the one second that starts play, so play staying halted
        // shows that the open panel blocks the hold.
        Play.Hold(Play.SafeX, Play.SafeY, 1.5f);
        Assert.True(Halted);

        Play.Click("Close");
        Assert.Equal(0, Play.Get<CanvasGroup>("/Canvas/StartPanel/HighScorePanel").alpha);
        // Begin asserts that play starts, which shows that closing the panel lets the hold through
        // again.
        Play.Begin();
    }

    [Fact]
    public void OneSecondHoldHidesTheStartScreenAndStartsPlay()
    {
        Play.Start();
        CanvasGroup startPanel = Play.Get<CanvasGroup>("/Canvas/StartPanel");
        // 0.9 s is just under the one-second threshold, so the start screen must stay fully
        // visible.
        Play.Hold(Play.SafeX, Play.SafeY, 0.9f);
        Assert.True(Halted);
        Assert.Equal(1, startPanel.alpha);

        // 0.9 + 0.12 = 1.02 s of unbroken hold, the same length Begin uses, crosses the threshold.
        Engine.Run(0.12f);
        Assert.False(Halted);
        Assert.Equal(0, startPanel.alpha);
        Assert.True(SoundManager.Instance.Clicking.isPlaying);
    }

    [Fact]
    public void PlayerFollowsThePointerWhileObstaclesFallFasterScoreAndTheBackgroundScrolls()
    {
        Play.Start();
        Play.Begin();
        // Five seconds of play beside the obstacles' path, so the player gets no crash.
        Play.Hold(Play.SafeX, Play.SafeY, 5);
        Assert.False(Halted);

        Transform player = Play.Get<Transform>("/Scene/Player");
        // The exact world position depends on the fixed seed 1, the default 1080 by 1920 screen
        // and the safe pointer spot.
        Assert.Equal("(5.00, -8.96, 12.37)", player.position.ToString());
        Assert.Equal(player.position.x, Play.Get<Transform>("/Scene/BackLight").position.x, 3);

        SpwanObstacle spawner = SpwanObstacle.Instance;
        // The expected speed grows by 0.15 for each second of play from 10: 10 + 0.15 × 5 = 10.75,
        // checked to one decimal.
        Assert.Equal(10 + 0.15f * 5, spawner.MoveSpeed, 1);
        // The spawn interval is expected to be 13 / MoveSpeed, so after 5 s it is about 13 / 10.75
        // ≈ 1.209 s.
        Assert.Equal(13 / spawner.MoveSpeed, spawner.SpwanTime, 4);
        Assert.NotEmpty(spawner.RecycleList);
        // Every obstacle in the active list must be enabled and already below the spawner's
        // origin.
        Assert.All(spawner.RecycleList, obstacle => Assert.True(obstacle.activeSelf && obstacle.transform.localPosition.y < 0));
        Assert.True(ScoreManager.Instance.score > 0);
        Assert.Equal(ScoreManager.Instance.score.ToString(), Play.Get<Text>("/Canvas/Score").text);

        // Each tile moves down and, at -30, is placed 30 above the other: the first one has wrapped.
        float first = Play.Get<Transform>("/Scene/BG/BG1").position.y;
        float second = Play.Get<Transform>("/Scene/BG/BG2").position.y;
        Assert.Equal(30, first - second, 3);
        Assert.True(second < 0);
    }

    [Fact]
    public void PiecesMoveDuringPlayAndHaltWhilePlayIsHalted()
    {
        Play.Start();
        Play.Begin();
        // With time at 1000 no timed spawn is expected (the pool test in RuleTests sees its list
        // empty out), so only the ten obstacles spawned below are in play.
        SpwanObstacle.Instance.time = 1000;
        foreach (int prefab in new[] { 1, 3, 4, 5, 6, 7, 8, 9, 10, 16 })
        {
            SpwanObstacle.Instance.SpwanObstacles(prefab);
        }
        // One short run lets the new obstacles start moving before the first snapshot is taken.
        Engine.Run(0.1f);

        string[] before = Pieces();
        Engine.Run(0.3f);
        string[] moved = Pieces();
        for (int i = 0; i < before.Length; i++)
        {
            // Each piece's snapshot must change within 0.3 s, so every listed obstacle type moves
            // during play.
            Assert.NotEqual(before[i], moved[i]);
        }

        // After the lift halts play, a further 0.3 s must leave every snapshot exactly the same.
        Play.Lift();
        moved = Pieces();
        Engine.Run(0.3f);
        Assert.Equal(moved, Pieces());
    }

    [Fact]
    public void LiftPausesThenContinueAndATwoSecondHoldResumeWithTheScoreKept()
    {
        int score = Play.Scored();

        // The speed is recorded at the pause so that it can be checked for growth during the
        // halted hold below.
        Play.Lift();
        float speed = SpwanObstacle.Instance.MoveSpeed;
        Assert.True(Halted);
        Assert.Equal(1, Play.Get<CanvasGroup>("/Canvas/StopPanel").alpha);
        Play.Click("Continue");
        Assert.Equal(0, Play.Get<CanvasGroup>("/Canvas/StopPanel").alpha);
        // After Continue, the resume prompt is expected in the tip text.
        Assert.Equal("长按屏幕，继续游戏", Tip.text);
        float alpha = Tip.color.a;
        Engine.Run(0.1f);
        // The tip's alpha must change within 0.1 s, so the prompt is animated while it waits.
        Assert.NotEqual(alpha, Tip.color.a);

        // 1.9 s is just short of the two seconds needed to resume, so play stays halted and the
        // speed must not grow.
        Play.Hold(Play.SafeX, Play.SafeY, 1.9f);
        Assert.True(Halted);
        Assert.Equal(speed, SpwanObstacle.Instance.MoveSpeed);
        // This brings the unbroken hold to 2.02 s, past the two-second mark.
        Engine.Run(0.12f);
        Assert.False(Halted);
        Assert.False(Tip.gameObject.activeSelf);
        // Resuming keeps the score from before the pause instead of resetting it.
        Assert.Equal(score, ScoreManager.Instance.score);
    }

    [Fact]
    public void CrashStopsPlayThenContinueAndATwoSecondHoldSaveTheBestAndPlayAgain()
    {
        Play.Scored();
        // Moves the pointer into the obstacles' path without lifting, so the player is steered
        // into a crash within at most 20 s.
        Input.Move(Play.PathX, Play.PathY);
        Assert.True(Play.RunUntilHalted(20));
        int score = ScoreManager.Instance.score;
        Assert.Equal("呜呜呜，游戏结束啦！", Tip.text);
        Assert.True(SoundManager.Instance.Die.isPlaying);

        Play.Lift();
        Play.Click("Continue");
        Assert.Equal("长按屏幕，重新游戏", Tip.text);
        // A 2.02 s hold after a crash restarts rather than resumes: the best is saved and the
        // score goes back to 0.
        Play.Hold(Play.SafeX, Play.SafeY, 2.02f);
        Assert.False(Halted);
        Assert.Equal(score, Play.Saved().HighScore);
        Assert.Equal(0, ScoreManager.Instance.score);
        // Every obstacle still listed must be back near the spawner (local y above -1) rather than
        // left where it was.
        Assert.All(SpwanObstacle.Instance.RecycleList, obstacle => Assert.True(obstacle.transform.localPosition.y > -1));
        // Only 0.02 s of play follows the restart, adding about 0.003 to a speed that starts from
        // 10, so staying under 10.1 shows the speed was reset.
        Assert.True(SpwanObstacle.Instance.MoveSpeed < 10.1f);
    }

    [Fact]
    public void BackToStartSavesTheBestShowsTheStartScreenAndClears()
    {
        int score = Play.Scored();

        Play.Lift();
        // Going back from the pause screen saves the best, clears the score and empties the active
        // list before the start screen shows.
        Play.Click("BackToStart");
        Assert.Equal(1, Play.Get<CanvasGroup>("/Canvas/StartPanel").alpha);
        Assert.Equal(score, Play.Saved().HighScore);
        Assert.Equal(0, ScoreManager.Instance.score);
        Assert.Empty(SpwanObstacle.Instance.RecycleList);

        Play.Begin();
        Assert.Equal(0, Play.Get<CanvasGroup>("/Canvas/StartPanel").alpha);
    }

    [Theory]
    [InlineData(1080, 2160, 4.1f, 0.15f, 0.9f)]
    [InlineData(1080, 2340, 3.75f, 0.15f, 0.82f)]
    [InlineData(1080, 1920, 4.5f, 0.2f, 1)]
    [InlineData(720, 1600, 4.5f, 0.2f, 1)]
    public void ScreenFitMovesTheLightsAndRescalesForItsRatios(int width, int height, float light, float player, float spawner)
    {
        // The lights mirror each other: the left one moves to +light and the right one to -light
        // on x. The 720 by 1600 row, though taller than 1080 by 2340, expects the same values as
        // 1080 by 1920.
        Play.Start(width, height);
        Assert.Equal(light, Play.Get<Transform>("/Scene/LeftLight2").localPosition.x, 4);
        Assert.Equal(-light, Play.Get<Transform>("/Scene/RightLight1").localPosition.x, 4);
        Assert.Equal(player, Play.Get<Transform>("/Scene/Player").localScale.x, 4);
        Assert.Equal(spawner, Play.Get<Transform>("/Scene/Spawner").localScale.x, 4);
    }

    [Fact]
    public void AudioButtonFlipsItsSpriteOnEachClickWithoutPausingPlay()
    {
        Play.Start();
        Play.Begin();
        Image sprite = Play.Get<Image>("/Canvas/AudioButton");

        // Clicking the in-play audio button must switch its sprite without pausing play; a second
        // click switches it back.
        Play.Click("AudioButton");
        Assert.Equal("SoundOpen", sprite.sprite.name);
        Assert.False(Halted);
        Play.Click("AudioButton");
        Assert.Equal("SoundClosed", sprite.sprite.name);
    }

    /// <summary>
    /// Each obstacle piece under the spawner, with the local placement of it and its children.
    /// </summary>
    private static string[] Pieces()
    {
        // Builds one string per active collider under each spawned obstacle. Each string starts
        // with the type name of that object's first MonoBehaviour and then adds the local
        // position, scale and rotation of the collider and each active descendant, so any movement
        // of any part changes the string.
        System.Collections.Generic.List<string> pieces = new System.Collections.Generic.List<string>();
        Transform spawner = Play.Get<Transform>("/Scene/Spawner");
        for (int i = 0; i < spawner.childCount; i++)
        {
            foreach (Collider piece in spawner.GetChild(i).GetComponentsInChildren<Collider>())
            {
                string placement = piece.gameObject.GetComponents<MonoBehaviour>()[0].GetType().Name;
                foreach (Transform part in piece.GetComponentsInChildren<Transform>())
                {
                    Quaternion turn = part.localRotation;
                    placement += " " + part.localPosition + part.localScale + (turn.x, turn.y, turn.z, turn.w);
                }
                pieces.Add(placement);
            }
        }
        return pieces.ToArray();
    }
}
