/*
 * Spins an object around the z axis. Start picks the mode once: without a Rigidbody2D, Update
 * turns the Transform by speed degrees per second; with one, FixedUpdate sets its angular velocity
 * to speed.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    private Rigidbody2D rb;

    public float speed = 1f;

    bool isTransform = false;
    
    Transform thing;

    // Start is called before the first frame update
    void Start()
    {
        if(GetComponent<Rigidbody2D>() == null)
            {thing = GetComponent<Transform>();
            isTransform = true;}
        else
            { rb = GetComponent<Rigidbody2D>();}
        
        
    }

    // Update is called once per frame
    void Update()
    {
        // Multiplying by deltaTime keeps the rotation rate the same at any frame rate. For
        // example, speed 90 gives a quarter turn per second.
        if (isTransform)
            {thing.Rotate(Vector3.forward * (speed * Time.deltaTime));}
    }

        void FixedUpdate()
    {

        if (!isTransform)
            {rb.angularVelocity = speed;}   
    }
}
