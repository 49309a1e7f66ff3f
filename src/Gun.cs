/*
 * Swings the gun back and forth and fires one ball at a time on any key press. Update reverses the
 * swing at plus or minus 95 degrees, fires or rejects the key press, shows the remaining ammo and
 * starts a warning when one shot is left. FixedUpdate turns the chosen direction into an angular
 * velocity picked by the GunSpeed preference. The static ammo count is shared with Ball, which
 * refunds a shot, and with Menu, which ends the level once it is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Gun : MonoBehaviour
{
    private Rigidbody2D rb;
    private bool isRight;
    public GameObject ball;
    public Transform shootPos;
    public float shootForce;
    public ParticleSystem muzzle;
    /// <summary>
    /// Static, so it is shared across instances; Start resets it to ammoAmount whenever a Gun
    /// starts.
    /// </summary>
    public static int ammo;
    public int ammoAmount;
    public TMP_Text ammoNum;
    public float spinSpeed = 10;
    public float slowSpinSpeed = 10;
    public float fastSpinSpeed = 10;
    public CameraShake cameraShake;
    private bool heartNoise;
    private Color textColor;
    // Start is called before the first frame update
    void Start()
    {
        textColor = ammoNum.color;
        rb = GetComponent<Rigidbody2D>();
        ammo = ammoAmount;
    }

    // Update is called once per frame
    void Update()
    {
        if(rb.rotation >= 95)
        {
            FindObjectOfType<AudioManager>().Play("Blip1");
            isRight = false;
        }
        if(rb.rotation <= -95)
        {
            FindObjectOfType<AudioManager>().Play("Blip2");
            isRight = true;
        }

        if(Input.anyKeyDown && FindObjectOfType<Ball>() == null && ammo > 0)
        {
            ShootBall();
        }
        else if (Input.anyKeyDown && FindObjectOfType<Ball>() != null || Input.anyKeyDown && ammo <= 0)
        {
            // The condition above reads as (key and ball in flight) or (key and no ammo), since &&
            // binds tighter than ||. Such a rejected press gets a stronger shake than a shot,
            // along with the Donk sound.
            StartCoroutine(cameraShake.Shake(.15f, .1f));
            FindObjectOfType<AudioManager>().Play("Donk");
        }

        // heartNoise makes the warning start once per stay at one shot. With one shot left but a
        // ball in flight, neither branch runs. Any other ammo count resets the colour and stops
        // both sounds every frame.
        if (ammo == 1 && heartNoise == false && FindObjectOfType<Ball>() == null)
        {
            FindObjectOfType<AudioManager>().Play("HeartBeat");
            FindObjectOfType<AudioManager>().Play("BackNess");
            ammoNum.color = Color.red;
            heartNoise = true;
        }
        else if(ammo != 1)
        {
            ammoNum.color = textColor;
            heartNoise = false;
            FindObjectOfType<AudioManager>().StopPlaying("HeartBeat");
            FindObjectOfType<AudioManager>().StopPlaying("BackNess");
        }
        ammoNum.text = ammo.ToString();
    }

    private void FixedUpdate()
    {
        if(isRight)
        {
            // PlayerPrefs.GetInt returns 0 for an unset key, so spinSpeed is the default; 1 uses
            // slowSpinSpeed and 2 uses fastSpinSpeed.
            if (PlayerPrefs.GetInt("GunSpeed") == 0)
                rb.angularVelocity = spinSpeed;
            if (PlayerPrefs.GetInt("GunSpeed") == 1)
                rb.angularVelocity = slowSpinSpeed;
            if (PlayerPrefs.GetInt("GunSpeed") == 2)
                rb.angularVelocity = fastSpinSpeed;
        }
        if(!isRight)
        {
            if (PlayerPrefs.GetInt("GunSpeed") == 0)
                rb.angularVelocity = -spinSpeed;
            if (PlayerPrefs.GetInt("GunSpeed") == 1)
                rb.angularVelocity = -slowSpinSpeed;
            if (PlayerPrefs.GetInt("GunSpeed") == 2)
                rb.angularVelocity = -fastSpinSpeed;
        }
    }

    public void ShootBall()
    {
        StartCoroutine(cameraShake.Shake(.15f, .05f));
        ammo--;
        Instantiate(muzzle, ammoNum.transform.position, Quaternion.identity);
        FindObjectOfType<AudioManager>().Play("Shoot");
        GameObject newBall = Instantiate(ball, shootPos.position, shootPos.rotation);
        Instantiate(muzzle, shootPos.position, Quaternion.identity);
        Rigidbody2D rbBall = newBall.GetComponent<Rigidbody2D>();
        // The ball is pushed along the negative up axis of shootPos.
        rbBall.AddForce(-shootPos.up * shootForce, ForceMode2D.Impulse);
    }
}
