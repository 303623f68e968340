/*
 * Moves the left paddle up and down from the "Left Paddle" input axis during one- or two-player
 * play. Its y position is kept within -4 to 4.
 */
using UnityEngine;

public class LeftController : MonoBehaviour
{
    public GameObject controller;

    public float speed = 6.0f;

    private Rigidbody2D body;

    // Start is called before the first frame update
    void Start()
    {
        body = gameObject.GetComponent<Rigidbody2D>();
        // Start overwrites any inspector value with 6.5.
        speed = 6.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if ((controller.GetComponent<GameController>().gameMode == 1) ||
            (controller.GetComponent<GameController>().gameMode == 2))
        {
            Vector2 vel = body.velocity;
            vel.y = Input.GetAxis("Left Paddle") * speed;
            body.velocity = vel;



            Vector3 pos = transform.position;
            // Clamping after setting velocity lets the paddle overshoot for a frame before it is
            // pulled back inside.
            pos.y = Mathf.Clamp(transform.position.y, -4.0f, 4.0f);
            transform.position = pos;
        }
    }
}
