/*
 * Moves a Rigidbody2D horizontally at a constant speed and reverses direction on contact.
 * FixedUpdate applies the velocity for the current direction every physics step. Any collision
 * flips the direction, but a trigger flips it only when its tag is "Wall".
 */
using UnityEngine;

public class SideToSide : MonoBehaviour
{
    private Rigidbody2D rb;
    private bool isRight;
    public float speed;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        isRight = true;
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (isRight)
            {
               // Set every step, so the speed stays constant even after other forces act on the
               // body.
               rb.velocity = new Vector2(speed, 0);
            }
        if (!isRight)
            {
               rb.velocity = new Vector2(-speed, 0);
            }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Any collider flips the direction, whatever its tag.
        if (col.collider && isRight)
        {
            isRight = false;
 
        }
        else if (col.collider && !isRight)
        {
            isRight = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.GetComponent<Collider2D>().tag == ("Wall") && isRight)
        {
            isRight = false;
        }     
        else if(col.GetComponent<Collider2D>().tag == ("Wall") && !isRight)
        {
            isRight = true;
        }
    }
}
