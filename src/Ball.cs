/*
 * Handles one fired ball: it plays hit sounds, scores 5 for each Bouncy hit and 10 for each Peg it
 * leaves while removing that peg, and destroys itself on explosion or on entering a Finish
 * trigger. Explode runs when speed exceeds maxSpeed in a physics step. It also runs when the ball
 * has zero speed and the stuckTime countdown, refilled while it touches anything, has run out.
 * With isMenu set, all scoring and score particles are skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ball : MonoBehaviour
{
    public ParticleSystem breakPar;
    private CameraShake cameraShake;
    public bool isMenu;

    private Rigidbody2D rb;
    public float maxSpeed = 25f;
    public ParticleSystem explosion;
    public ParticleSystem smoke;
    public float maxStuckTime = 2f;
    private float stuckTime;
    public ParticleSystem particle5;
    public ParticleSystem particle10;
    public ParticleSystem particle20;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // stuckTime starts at zero and OnCollisionStay2D sets it back to maxStuckTime on each
        // contact step, so the zero-speed explosion also needs the countdown to have run out.
        stuckTime -= Time.deltaTime;

        // Looked up every frame because OnCollisionEnter2D starts its Shake coroutine on a Bouncy
        // hit.
        cameraShake = FindObjectOfType<CameraShake>();

        if (rb.velocity.magnitude == 0 && stuckTime <= 0)
            Explode();
    }

    private void FixedUpdate()
    {
        if (rb.velocity.magnitude > maxSpeed)
            Explode();
    }
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col != null)
        {
            stuckTime = maxStuckTime;
        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.collider)
        {
            FindObjectOfType<AudioManager>().Play("Hit");
            FindObjectOfType<AudioManager>().StopPlaying("FlyBy");
        }
        if (col.collider.tag == "Bouncy")
        {
            if (isMenu == false)
            {
                Instantiate(particle5, transform.position, Quaternion.identity);
                FindObjectOfType<Score>().AddPoints(5);
            }
            StartCoroutine(cameraShake.Shake(.15f, .05f));
            FindObjectOfType<AudioManager>().Play("Bounce");
        }
    }
    private void OnCollisionExit2D(Collision2D col)
    {
        // Removal happens on exit, so the ball bounces off the peg before the peg disappears.
        if (col.collider.tag == "Peg")
        {
            if (isMenu == false)
            {
                Instantiate(particle10, transform.position, Quaternion.identity);
                FindObjectOfType<Score>().AddPoints(10);
            }
            Instantiate(breakPar, col.transform.position, Quaternion.identity);
            Destroy(col.gameObject);
        }
        if (col.collider)
        {
            FindObjectOfType<AudioManager>().Play("FlyBy");
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Collider2D>().tag == "Finish")
        {
            // Entering Finish refunds one shot to Gun's shared static ammo, and destroying the
            // ball lets Gun fire again.
            Gun.ammo += 1;
            FindObjectOfType<AudioManager>().Play("Special");
            FindObjectOfType<AudioManager>().Play("Hit");
            FindObjectOfType<AudioManager>().StopPlaying("FlyBy");
            Destroy(this.gameObject);
        }
    }

    public void Explode()
    {
        FindObjectOfType<AudioManager>().StopPlaying("FlyBy");
        Instantiate(explosion, rb.position, Quaternion.identity);
        Instantiate(smoke, rb.position, Quaternion.identity);
        FindObjectOfType<AudioManager>().Play("Explosion");
        FindObjectOfType<AudioManager>().Play("Burn");
        if (isMenu == false)
        {
            Instantiate(particle20, transform.position, Quaternion.identity);
            FindObjectOfType<Score>().AddPoints(20);
        }
        Destroy(this.gameObject);
    }
}
