/*
 * Plays the level and checks what it prints, using one fresh LevelTests instance per test. The
 * constructor points the console at a private writer and calls Program.Build, which clears the
 * scene and the frame counter. Each test then drives frames through Program.Frames, moves the ball
 * by setting rb.position, and checks either the printed lines or the state machine's current
 * state, which is read from Level1's non-public field by reflection. Output builds up over the
 * whole test, so any line count includes everything written earlier in that test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the level through the example's own level and frames. The engine's state is static, so
/// every test stands in this one class.
/// </summary>
public class LevelTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly Level1 level1;

    public LevelTests()
    {
        // The console is redirected before Build, so every line written from setup on lands in
        // this test's writer.
        Console.SetOut(output);
        level1 = Program.Build();
    }

    private string[] Lines()
    {
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    // Runs the frames and gives the last line written.
    private string Run(int count, params KeyCode[] keys)
    {
        Program.Frames(level1, count, keys);
        // With a count of at least 1, the last line is that run's final frame. With no output at
        // all, Last throws.
        return Lines().Last();
    }

    private BallState State()
    {
        // The field is read by reflection because stateMachine is not public.
        StateMachine stateMachine = (StateMachine)typeof(Level1).GetField("stateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level1);
        return stateMachine.currentState;
    }

    [Fact]
    public void StartRestsAtSpawnInIdle()
    {
        Assert.EndsWith("position (-5.00, 0.00) velocity (0.00, 0.00) scale 1.00 turn 0", Run(30));
        Assert.IsType<BallIdleState>(State());
    }

    [Fact]
    public void MoveSpeedFollowsTimeHeldAndStopsWithNoKey()
    {
        Assert.Contains("velocity (-7.50, 0.00)", Run(31, KeyCode.L));
        Assert.Contains("velocity (0.00, 0.00)", Run(1));
        Assert.Contains("velocity (7.50, 0.00)", Run(31, KeyCode.J));
    }

    [Fact]
    public void JumpKeepsSidewaysSpeedAndLandsInIdle()
    {
        Assert.Contains("velocity (0.00, 20.00)", Run(1, KeyCode.LeftShift));
        Run(40);
        Assert.IsType<BallJumpState>(State());
        Assert.Contains("position (-5.00, 0.00) velocity (0.00, 0.00)", Run(60));
        Assert.IsType<BallIdleState>(State());

        Run(1, KeyCode.J);
        Assert.Contains("velocity (14.75, 20.00)", Run(1, KeyCode.J, KeyCode.LeftShift));
    }

    [Fact]
    public void WallSlowsTheFallUntilGround()
    {
        // The right wall spans x 10 to 11, so a ball one unit wide centred at 9.5 touches it, well
        // inside the 0.6 wall check.
        level1.rb.position = new Vector2(9.5f, 5f);
        Run(2, KeyCode.J);
        Assert.IsType<BallWallState>(State());
        Run(1);
        float fall = level1.rb.linearVelocity.y;
        Run(1);
        // One physics step adds 9.81 × gravityScale 3 × 1/60 = 0.4905 of downward speed, and then
        // the wall state scales the result by 0.8. For example, a fall of −1 becomes (−1 − 0.4905)
        // × 0.8 = −1.1924.
        Assert.Equal((fall - 9.81f * 3f / 60f) * 0.8f, level1.rb.linearVelocity.y, 4);
        Assert.Contains("position (9.50, 0.00) velocity (0.00, 0.00)", Run(200));
        Assert.IsType<BallIdleState>(State());
    }

    [Fact]
    public void WallJumpPushesAwayFromEitherWall()
    {
        // The wall state's slide still runs in the frame that hands over, so 10 up shows as 8.
        level1.rb.position = new Vector2(9.5f, 5f);
        Run(2, KeyCode.J);
        Assert.Contains("velocity (-20.00, 8.00)", Run(1, KeyCode.LeftShift));
        Assert.IsType<BallWallJumpState>(State());

        // The left wall spans x −101 to −100 and y −30 to −10, so the ball touches its right face
        // at y −15.
        level1.rb.position = new Vector2(-99.5f, -15f);
        Run(2, KeyCode.L);
        Assert.Contains("velocity (20.00, 8.00)", Run(1, KeyCode.LeftShift));
    }

    [Fact]
    public void HazardPutsTheBallBackAtSpawn()
    {
        // The ball is dropped from 3 units straight above the hazard box at (5, 0).
        level1.rb.position = new Vector2(5f, 3f);
        Assert.Contains("position (-5.00, 0.00) velocity (0.00, 0.00)", Run(60));
    }

    [Fact]
    public void FakeGoalTauntsAndPutsTheBallBack()
    {
        level1.rb.position = new Vector2(-15f, 3f);
        Assert.Contains("position (-5.00, 0.00) velocity (0.00, 0.00)", Run(60));
        Assert.Single(Lines(), "sound trolled");
        Assert.IsType<BallIdleState>(State());
    }

    [Fact]
    public void GoalCelebratesThenReturnsToIdle()
    {
        level1.rb.position = new Vector2(-94.62f, -27f);
        Run(1);
        Assert.Contains("sound victory", Lines());
        Assert.Contains("spawn victory effect at (-94.92, -22.50, 0.00)", Lines());

        // After 130 frames: scale 1 + t * t / 8 with t = 13 / 6, turn 720 * t modulo 360.
        Assert.EndsWith("position (-94.62, -27.50) velocity (0.00, 0.00) scale 1.59 turn 120", Run(130));
        Assert.Equal(0f, level1.rb.gravityScale);
        int frames = 130;
        string last = "";
        for (; State() is BallWinState; frames++)
        {
            last = Run(1);
        }
        // frames starts at 130 and gains one for each Run(1) until the state leaves BallWinState.
        // The test expects about 8.1 s, give or take one frame.
        Assert.InRange(frames / 60f, 8.1f - 1f / 60f, 8.1f + 1f / 60f);
        Assert.EndsWith("scale 1.00 turn 0", last);
        Assert.Equal(3f, level1.rb.gravityScale);

        // Play goes on from spawn, and a later win celebrates again.
        Assert.Contains("position (-5.00, 0.00) velocity (0.00, 0.00)", Run(30));
        Assert.IsType<BallIdleState>(State());
        level1.rb.position = new Vector2(-94.62f, -27f);
        Run(1);
        // The count is 2 because the first win's line is still in the shared output.
        Assert.Equal(2, Lines().Count(line => line.StartsWith("spawn victory effect")));
    }

    [Fact]
    public void MusicPlaysOnTheFirstFiveCollisionsOnly()
    {
        for (int i = 0; i < 6; i++)
        {
            // The message goes straight to the goal's Music component six times, with no physics
            // step in between.
            level1.victoryMusic.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
        }
        Assert.Equal(5, Lines().Count(line => line == "sound victory"));
    }

    [Fact]
    public void GizmosDrawEachCheckWhereItLooks()
    {
        GameObject feet = new GameObject("feet");
        feet.transform.position = new Vector2(-5f, -0.5f);
        Program.Set(level1, "groundCheck", feet.transform);
        level1.gameObject.SendMessage("OnDrawGizmos", null);
        // Comparing the whole of Lines() also requires that Build wrote nothing. Only the blue
        // line starts at the moved feet.
        Assert.Equal(new[]
        {
            "line (-5.00, 0.00, 0.00) (-5.60, 0.00, 0.00) red",
            "line (-5.00, 0.00, 0.00) (-4.40, 0.00, 0.00) green",
            "line (-5.00, -0.50, 0.00) (-5.00, -1.10, 0.00) blue",
            "wire cube (-5.00, 0.00, 0.00) (1.20, 1.20, 0.00) cyan"
        }, Lines());
    }

    [Fact]
    public void ExampleRunsTypedFramesAndTellsBackWhatItCantRead()
    {
        // The test expects "2 L" to run two frames, the blank line to be skipped, "fly" and "1 Q"
        // to be refused, and "1" to run one keyless frame. Main rebuilds the level, which resets
        // the counter, so the last line is frame 3.
        Console.SetIn(new StringReader("2 L\n\nfly\n1 Q\n1\n"));
        Program.Main();
        Assert.Equal(2, Lines().Count(line => line.StartsWith("can't read")));
        Assert.StartsWith("3 position", Lines().Last());
    }
}
