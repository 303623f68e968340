/*
 * Drives the right paddle from the "Right Paddle" axis in two-player mode. In single-player mode
 * it plays as the computer, chasing the ball's height at a speed raised by the number in
 * speedBonus. In any other mode, or while paused in single-player, its velocity is set to zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class RightController : MonoBehaviour
{

    public GameObject controller;
    public GameObject ball;

    public Text speedBonus;
    
    
    public float speed = 6.5f;
    

    public Rigidbody2D body;

    // Start is called before the first frame update
    void Start()
    {
        body = gameObject.GetComponent<Rigidbody2D>();
        speed = 6.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (controller.GetComponent<GameController>().gameMode == 2)
        {
            Vector2 vel = body.velocity;
            // Two-player speed is fixed at 6.5 and ignores the speed field.
            vel.y = Input.GetAxis("Right Paddle") * 6.5f;
            body.velocity = vel;

            Vector3 pos = transform.position;
            pos.y = Mathf.Clamp(transform.position.y, -4.0f, 4.0f);
            transform.position = pos;
        }
        else if ((controller.GetComponent<GameController>().gameMode == 1) && (Time.timeScale == 1))
        {
            // Example: speedBonus "5" gives speed 7.5. A ball 0.5 above moves the paddle at 3.75,
            // and a gap of 1 or more is capped at 7.5. The paddle slows as it lines up.
            float chase = ball.transform.position.y - transform.position.y;
            // float.Parse needs speedBonus to hold a number.
            speed = 6.5f + 0.2f * float.Parse(speedBonus.text);

            if (ball.transform.position.y > transform.position.y) 
            {
                Vector2 vel = body.velocity;
                vel.y = speed * Mathf.Min(chase, 1.0f);
                body.velocity = vel;

                Vector3 pos = transform.position;
                pos.y = Mathf.Clamp(transform.position.y, -4.0f, 4.0f);
                transform.position = pos;
            } 
            else if (ball.transform.position.y < transform.position.y)
            {
                Vector2 vel = body.velocity;
                // This mirrors the upward case: -chase is positive here, so the same cap applies
                // and the sign is then flipped.
                vel.y = -1 * (speed * Mathf.Min(-chase, 1.0f));
                body.velocity = vel;

                Vector3 pos = transform.position;
                pos.y = Mathf.Clamp(transform.position.y, -4.0f, 4.0f);
                transform.position = pos;
            }
        }
        else
        {
            // The velocity is zeroed so the paddle doesn't coast during the menu, game over or a
            // single-player pause.
            body.velocity = new Vector2(0, 0);
        }
    }
}
