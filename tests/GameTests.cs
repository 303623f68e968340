/*
 * Plays the game through the example's Scene and checks its jobs by frame counts, positions,
 * velocities and the printed screen line. Each test gets a fresh scene: the constructor rebuilds
 * it, which also clears held keys and axes, and runs one frame so every script's Start has run.
 * Tests then click buttons, press keys, hold axes or move the ball directly, and run frames. Frame
 * counts turn into time at 0.02 s a frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, each played through the example's scene from a fresh start.</summary>
public class GameTests
{
    /// <summary>
    /// Screen's shown list ends this way only while the menu is up.
    /// </summary>
    const string Menu = "shown: Main Menu, Cast, One Player, Two Player";
    readonly GameObject ball;
    readonly Rigidbody2D body;

    public GameTests()
    {
        Scene.Build();
        Scene.Run(1);
        ball = Scene.Find("Ball");
        body = ball.GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void MainMenuShowsAtStart()
    {
        Assert.EndsWith(Menu, Scene.Screen());
    }

    [Fact]
    public void OnePlayerServesAfterThePointSoundAndTheCpuChasesTheBall()
    {
        // The right paddle's script is wired to this text, and with 5 the test expects a chase
        // speed of 7.5.
        Scene.Find("Speed Bonus").GetComponent<Text>().text = "5";
        Assert.True(Scene.Click("One Player"));
        ball.transform.position = new Vector3(0, 3, 0);
        Scene.Run(1);
        Assert.EndsWith("shown: Cast, Table", Scene.Screen());
        Assert.Equal(7.5f, Scene.Find("Right Paddle").GetComponent<Rigidbody2D>().velocity.y, 3);

        // 41 frames is 0.82 s, still inside the one-second point sound, so the ball has not been
        // served yet.
        Scene.Run(40);
        Assert.Equal(0, body.velocity.x);
        // By frame 56, which is 1.12 s, the sound has ended and the ball moves at the serve speed
        // of 8.
        Scene.Run(15);
        Assert.Equal(8, Math.Abs(body.velocity.x), 3);
        Assert.InRange(ball.transform.position.y, -2, 2);
    }

    [Fact]
    public void TwoPlayersMoveTheRightPaddleByItsAxisWithinTheTable()
    {
        var right = Scene.Find("Right Paddle");
        Scene.Click("Two Player");
        Input.HoldAxis("Right Paddle", 1);
        Scene.Run(1);
        Assert.Equal(6.5f, right.GetComponent<Rigidbody2D>().velocity.y);
        Scene.Run(100);
        // A paddle held at 4 has its top edge at 5.0, the inner face of the top wall: 5.25 less
        // half of 0.5.
        Assert.Equal(4, right.transform.position.y);
    }

    [Theory]
    [InlineData("One Player")]
    [InlineData("Two Player")]
    public void LeftPaddleFollowsItsAxisOnlyInPlay(string mode)
    {
        var left = Scene.Find("Left Paddle").transform;
        Input.HoldAxis("Left Paddle", -1);
        // On the menu, a held axis leaves the paddle where it is.
        Scene.Run(20);
        Assert.Equal(0, left.position.y);
        Scene.Click(mode);
        Scene.Run(100);
        Assert.Equal(-4, left.position.y);
    }

    [Fact]
    public void BallLeavesAPaddleUpwardAndFasterAndBouncesOffAWall()
    {
        Scene.Click("Two Player");
        Scene.Run(60);
        ball.transform.position = new Vector3(7.5f, 0.5f, 0);
        body.velocity = new Vector2(8, 0);
        // On the second step the ball reaches x 7.82. It overlaps the paddle at x 8 by 0.12 in x
        // and by 0.65 in y, so the physics step pushes it out along x and flips its x velocity.
        Scene.Run(2);
        // The physics step turns 8 into -8, and the test expects the script to push it out to
        // -8.05 with 2.5 upward for a hit 0.5 above the paddle's centre.
        Assert.Equal(-8.05f, body.velocity.x, 3);
        Assert.Equal(2.5f, body.velocity.y, 3);
        Assert.True(Scene.Find("Paddle Sound").GetComponent<AudioSource>().isPlaying);

        ball.transform.position = new Vector3(0, 4.8f, 0);
        body.velocity = new Vector2(0, 8);
        // From 4.8 the ball steps to 4.96 and overlaps the wall by 0.11 in y, so its y velocity
        // flips to -8.
        Scene.Run(1);
        Assert.Equal(-8, body.velocity.y);
        Assert.True(Scene.Find("Wall Sound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PointPastAnEdgeScoresAndTheNextServeGoesToTheLoser()
    {
        Scene.Click("Two Player");
        Scene.Run(60);
        // Past the right paddle at x 8, so the left side scores.
        ball.transform.position = new Vector3(9.5f, 0, 0);
        Scene.Run(1);
        Assert.StartsWith("1 : 0", Scene.Screen());
        Assert.True(Scene.Find("Point Sound").GetComponent<AudioSource>().isPlaying);
        Scene.Run(45);
        Assert.Equal(0, body.velocity.x);
        Scene.Run(10);
        Assert.True(body.velocity.x > 0);

        ball.transform.position = new Vector3(-9.5f, 0, 0);
        // 56 frames cover the point, the 50-frame point sound and the serve toward the left side,
        // which lost.
        Scene.Run(56);
        Assert.StartsWith("1 : 1", Scene.Screen());
        Assert.True(body.velocity.x < 0);
    }

    [Fact]
    public void EscapePausesAndQuitGoesBackToTheMenu()
    {
        Scene.Click("One Player");
        Scene.Run(60);
        // A nonzero score shows that Quit resets the scores to 0 : 0.
        Scene.Find("Left Score").GetComponent<Text>().text = "3";
        Input.PressKey("escape");
        Scene.Run(1);
        float x = ball.transform.position.x;
        Scene.Run(10);
        Assert.Equal(x, ball.transform.position.x);
        Assert.EndsWith("shown: Cast, Table, Quit", Scene.Screen());

        Input.PressKey("escape");
        Scene.Run(2);
        Assert.NotEqual(x, ball.transform.position.x);
        Assert.EndsWith("shown: Cast, Table", Scene.Screen());

        Input.PressKey("escape");
        Scene.Run(1);
        Assert.True(Scene.Click("Quit"));
        Scene.Run(1);
        Assert.StartsWith("0 : 0", Scene.Screen());
        Assert.EndsWith(Menu, Scene.Screen());
    }

    [Fact]
    public void EscapeOnTheMenuQuits()
    {
        // The console is captured so the test can find the "game quit" line.
        var output = new StringWriter();
        Console.SetOut(output);
        Input.PressKey("escape");
        Scene.Run(1);
        Assert.True(Application.isQuitting);
        Assert.Contains("game quit", output.ToString());
    }

    [Theory]
    [InlineData("Two Player", 9.5f, "Winner One")]
    [InlineData("Two Player", -9.5f, "Winner Two")]
    [InlineData("One Player", -9.5f, "Winner CPU")]
    public void FifteenPointsEndTheGame(string mode, float edge, string winner)
    {
        Scene.Click(mode);
        Scene.Run(60);
        // With both sides at 14, the next point is the fifteenth. A ball at +9.5 scores for the
        // left and -9.5 for the right, which is the CPU in one-player mode.
        Scene.Find("Left Score").GetComponent<Text>().text = "14";
        Scene.Find("Right Score").GetComponent<Text>().text = "14";
        ball.transform.position = new Vector3(edge, 0, 0);
        Scene.Run(2);
        Assert.StartsWith("0 : 0", Scene.Screen());
        Assert.EndsWith("shown: Game Over, One Player, Two Player, " + winner, Scene.Screen());

        Assert.True(Scene.Click(mode));
        Scene.Run(1);
        Assert.EndsWith("shown: Cast, Table", Scene.Screen());
    }
}
