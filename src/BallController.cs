/*
 * Runs the ball through serve, rally and scoring in a Pong-style game. Update picks a random
 * serving side when newGame is set and calls Launch while GameController's gameMode is 1 or 2 and
 * the ball is not in play. Once the ball passes x = 9 or x = -9, Update credits a side through
 * PointGain. PointGain adds one to a score Text and replays the point sound, and Launch waits for
 * that sound to end. Paddle collisions reshape the ball's velocity, and any other collision only
 * plays the wall sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallController : MonoBehaviour
{
    public bool newGame;

    public GameObject controller;
    public GameObject leftPaddle;
    public GameObject rightPaddle;
    public GameObject mainCamera;

    
    public Text leftPoints;
    public Text rightPoints;

    public AudioSource paddleSnd;
    public AudioSource wallSnd;
    public AudioSource pointSnd;

    private Rigidbody2D body;

    public bool inPlay;
    public bool lastPoint;

    // Start is called before the first frame update
    void Start()
    {

        body = gameObject.GetComponent<Rigidbody2D>();

        pointSnd.Play();
        newGame = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (newGame)
        {
            // A coin flip sets the first serve's direction: true launches toward +x.
            lastPoint = (Random.value > 0.5f);            

            newGame = false;
            inPlay = false;
        }

        // Launch is tried every frame, but it does nothing while the point sound plays, so inPlay
        // stays false through that pause.
        if ((!inPlay) && ((controller.GetComponent<GameController>().gameMode == 1) || 
            (controller.GetComponent<GameController>().gameMode == 2)))
        {
            Launch();
        }

        // Leaving past the right edge credits leftPoints, and lastPoint = true serves the next
        // ball toward +x.
        if ((gameObject.transform.position.x > 9.0f) && (inPlay))
        {
            lastPoint = true;
            inPlay = false;

            PointGain();
            
        }

        if ((gameObject.transform.position.x < -9.0f) && (inPlay))
        {
            lastPoint = false;
            inPlay = false;

            PointGain();
        }


    }

    void Launch() {

        float y = Random.Range(-15.0f, 15.0f);

        // Start also plays the point sound, so the opening serve waits for it like every later
        // one.
        if (!pointSnd.isPlaying)
        {
            gameObject.transform.position = Vector3.zero;

            if (lastPoint)
            {
                // The vertical part is random in [-15, 15], so each serve leaves at a different
                // angle.
                body.AddForce(new Vector2(20.0f, y));

                inPlay = true;
                return;
            }

            if (!lastPoint)
            {
                body.AddForce(new Vector2(-20.0f, y));

                inPlay = true;
            }
        }
    }

    void PointGain()
    {
        // The ball stops outside the table and stays there until Launch moves it back to the
        // origin.
        body.velocity = Vector2.zero;

        if (lastPoint)
        {
            // The score lives only in the Text, so int.Parse needs it to hold an integer.
            leftPoints.text = ((int.Parse(leftPoints.text)) + 1).ToString();
        }
        else if (!lastPoint)
        {
            rightPoints.text = ((int.Parse(rightPoints.text)) + 1).ToString();
        }

        inPlay = false;

        pointSnd.Play();

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Paddle"))
        {
            // v is the offset from the ball to the paddle centre. Example: the ball is 0.4 above
            // centre, so v.y = -0.4 and vel.y = 2 plus the paddle's own vertical velocity. Hits
            // further from centre bounce off steeper.
            Vector2 v = collision.transform.position - gameObject.transform.position;
            Vector2 vel = body.velocity;
            vel.y = -v.y * 5 + collision.gameObject.GetComponent<Rigidbody2D>().velocity.y;

            // Each paddle hit adds 0.05 to the horizontal speed. A zero x speed is left unchanged.
            if (vel.x > 0)
            {
                vel.x += 0.05f;
            }
            else if (vel.x < 0)
            {
                vel.x -= 0.05f;
            }

            // If the ball is still heading into the paddle it touched, x is flipped so it always
            // leaves the paddle.
            if ((collision.gameObject == leftPaddle && vel.x < 0) ||
                (collision.gameObject == rightPaddle && vel.x > 0))
            {
                vel.x = -vel.x;
            }

            body.velocity = vel;

            paddleSnd.Play();
            return;
        }
        wallSnd.Play();
    }



}
