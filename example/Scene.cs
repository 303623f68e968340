using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, in place of the engine's scene and player: builds the game's objects in code
/// with the scripts' fields wired, runs frames, clicks buttons and prints the screen as a line.
/// </summary>
public static class Scene
{
    // The menu objects, buttons and winner texts that the screen names when they are shown.
    static readonly string[] screenObjects =
    {
        "Main Menu", "Game Over", "Cast", "Table", "One Player", "Two Player", "Quit",
        "Winner One", "Winner Two", "Winner CPU"
    };

    /// <summary>Starts a fresh scene and builds the game in it.</summary>
    public static void Build()
    {
        Engine.NewScene();
        var game = new GameObject("Controller").AddComponent<GameController>();
        game.mainMenu = new GameObject("Main Menu");
        game.gameOver = new GameObject("Game Over");
        game.gameOver.SetActive(false);
        game.onePlayer = Add<Button>("One Player");
        game.twoPlayer = Add<Button>("Two Player");
        game.quit = Add<Button>("Quit");
        game.winnerOne = Add<Text>("Winner One", game.gameOver);
        game.winnerTwo = Add<Text>("Winner Two", game.gameOver);
        game.winnerCPU = Add<Text>("Winner CPU", game.gameOver);
        game.leftScore = Add<Text>("Left Score");
        game.rightScore = Add<Text>("Right Score");
        game.leftScore.text = game.rightScore.text = "0";
        game.cast = new GameObject("Cast");
        game.table = new GameObject("Table");

        game.Ball = Box("Ball", Vector3.zero, 0.3f, 0.3f);
        game.Ball.AddComponent<Rigidbody2D>().mass = 0.05f;
        game.leftPaddle = Paddle("Left Paddle", -8);
        game.rightPaddle = Paddle("Right Paddle", 8);
        Box("Top Wall", new Vector3(0, 5.25f, 0), 20, 0.5f);
        Box("Bottom Wall", new Vector3(0, -5.25f, 0), 20, 0.5f);

        var ball = game.Ball.AddComponent<BallController>();
        ball.controller = game.gameObject;
        ball.leftPaddle = game.leftPaddle;
        ball.rightPaddle = game.rightPaddle;
        ball.mainCamera = new GameObject("Main Camera");
        ball.leftPoints = game.leftScore;
        ball.rightPoints = game.rightScore;
        ball.paddleSnd = Sound("Paddle Sound", 0.1f);
        ball.wallSnd = Sound("Wall Sound", 0.1f);
        ball.pointSnd = Sound("Point Sound", 1);

        game.leftPaddle.AddComponent<LeftController>().controller = game.gameObject;
        var right = game.rightPaddle.AddComponent<RightController>();
        right.controller = game.gameObject;
        right.ball = game.Ball;
        right.speedBonus = Add<Text>("Speed Bonus");
        right.speedBonus.text = "0";
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    /// <summary>Runs frames, up to the one in which the game quits.</summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames && !Application.isQuitting; i++) Engine.Frame();
    }

    /// <summary>Clicks the named button if it is shown; false if it is hidden or unknown.</summary>
    public static bool Click(string name)
    {
        var button = Find(name)?.GetComponent<Button>();
        if (button == null || !button.gameObject.activeInHierarchy) return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>The scores, the ball's and paddles' positions and what is shown.</summary>
    public static string Screen() =>
        $"{Find("Left Score").GetComponent<Text>().text} : {Find("Right Score").GetComponent<Text>().text}" +
        $"  ball {At("Ball")}  left {At("Left Paddle")}  right {At("Right Paddle")}  shown: " +
        string.Join(", ", screenObjects.Where(name => Find(name).activeInHierarchy));

    static string At(string name)
    {
        Vector3 p = Find(name).transform.position;
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        var owner = new GameObject(name);
        owner.transform.parent = parent?.transform;
        return owner.AddComponent<T>();
    }

    static GameObject Box(string name, Vector3 position, float width, float height)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    static GameObject Paddle(string name, float x)
    {
        var paddle = Box(name, new Vector3(x, 0, 10), 0.3f, 2);
        paddle.tag = "Paddle";
        paddle.AddComponent<Rigidbody2D>().isKinematic = true;
        return paddle;
    }

    static AudioSource Sound(string name, float seconds)
    {
        var sound = Add<AudioSource>(name);
        sound.clipLength = seconds;
        return sound;
    }
}
