/*
 * Moves the game between menu, play, pause and game over through gameMode, which the ball and both
 * paddles read every frame. Button listeners lead to StartGame or LoadMenu. Those and GameOver
 * each begin with ResetGame, which re-centres the paddles and ball, zeroes both scores, flags a
 * new serve and restores normal time. Update pauses on Escape during play and quits on Escape from
 * the menu or game over. It ends the match once either score text reads exactly "15".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject gameOver;
    public int gameMode;    // 0: menu; 1: single player; 2: two players; 3: game over
    public Button onePlayer;
    public Button twoPlayer;
    public Button quit;
    public Text winnerOne;
    public Text winnerTwo;
    public Text winnerCPU;
    public Text leftScore;
    public Text rightScore;
    public GameObject leftPaddle;
    public GameObject rightPaddle;
    public GameObject Ball;
    public GameObject cast;
    public GameObject table;

    void Start() {
        onePlayer.onClick.AddListener(() => StartGame(1));
        twoPlayer.onClick.AddListener(() => StartGame(2));
        // The quit button only returns to the menu. It is shown only while play is paused.
        quit.onClick.AddListener(LoadMenu);
        LoadMenu();
    }

    void Update() {
        if (Input.GetKeyDown("escape")) {
            if (gameMode == 1 || gameMode == 2) Pause();
            else if (gameMode == 0 || gameMode == 3) {
                Application.Quit();
                Debug.Log("game quit");
            }
        }

        // Scores are compared as text. This works because each point adds exactly one, so a score
        // lands on "15". GameOver zeroes both texts, so this fires once per match.
        if (leftScore.text == "15" || rightScore.text == "15") 
            GameOver(int.Parse(leftScore.text), int.Parse(rightScore.text));
    }

    void StartGame(int players) {
        ResetGame();
        mainMenu.SetActive(false);
        onePlayer.gameObject.SetActive(false);
        twoPlayer.gameObject.SetActive(false);
        gameOver.SetActive(false);
        cast.SetActive(true);
        table.SetActive(true);

        Ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Ball.GetComponent<BallController>().newGame = true;

        // gameMode is set last. The ball's next Update sees mode 1 or 2 and serves.
        gameMode = players;
    }

    void LoadMenu() {
        ResetGame();
        mainMenu.SetActive(true);
        onePlayer.gameObject.SetActive(true);
        twoPlayer.gameObject.SetActive(true);
        cast.SetActive(true);
        table.SetActive(false);
        quit.gameObject.SetActive(false);
        gameMode = 0;
    }

    /// <summary>
    /// The int parameters hide the Text fields of the same name. They are read before ResetGame
    /// sets the texts back to "0".
    /// </summary>
    void GameOver(int leftScore, int rightScore) {
        ResetGame();
        mainMenu.SetActive(false);
        gameOver.SetActive(true);
        onePlayer.gameObject.SetActive(true);
        twoPlayer.gameObject.SetActive(true);
        cast.SetActive(false);
        table.SetActive(false);

        if (leftScore == 15) {
            winnerOne.gameObject.SetActive(true);
            winnerTwo.gameObject.SetActive(false);
            winnerCPU.gameObject.SetActive(false);
        }
        else if (rightScore == 15 && gameMode == 2) {
            winnerOne.gameObject.SetActive(false);
            winnerTwo.gameObject.SetActive(true);
            winnerCPU.gameObject.SetActive(false);
        }

        else {
            winnerOne.gameObject.SetActive(false);
            winnerTwo.gameObject.SetActive(false);
            winnerCPU.gameObject.SetActive(true);
        }

        // Mode 3 stops paddle input and serving, and Escape now quits.
        gameMode = 3;
    }
    void ResetGame() {
        leftPaddle.transform.position = new Vector3(-8,0,10);
        rightPaddle.transform.position = new Vector3(8,0,10);
        Ball.transform.position = new Vector3(0,0,0);

        leftScore.text = "0";
        rightScore.text = "0";

        Ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Ball.GetComponent<BallController>().newGame = true;

        // Leaving a paused game through the quit button passes through here, so time runs again at
        // the menu.
        Time.timeScale = 1;
    }

    void Pause() {
        // Pause toggles timeScale between exactly 1 and 0. Freezing time also stops physics, so
        // the ball and paddles hold still.
        if (Time.timeScale == 1) {
            Input.ResetInputAxes();
            Time.timeScale = 0;
            quit.gameObject.SetActive(true);

        }
        else if (Time.timeScale == 0) {
            Time.timeScale = 1;
            quit.gameObject.SetActive(false);
        }
    }
}
