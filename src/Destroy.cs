/*
 * Destroys any object that collides with this one, spawning ash at its position and stopping
 * FlyBy. It plays Splash in the Waterfall scene or Burn in any other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Destroy : MonoBehaviour
{
    public ParticleSystem ash;
    private void OnCollisionEnter2D(Collision2D col)
    {
        // The two scene-name checks exclude each other, so exactly one branch runs per collision.
        if (SceneManager.GetActiveScene().name != "Waterfall")
        {
            if (col.collider)
            {
                FindObjectOfType<AudioManager>().StopPlaying("FlyBy");
                Instantiate(ash, col.transform.position, Quaternion.identity);
                FindObjectOfType<AudioManager>().Play("Burn");
                Destroy(col.gameObject);
            }
        }
        if(SceneManager.GetActiveScene().name == "Waterfall")
        {
            if (col.collider)
            {
                FindObjectOfType<AudioManager>().StopPlaying("FlyBy");
                Instantiate(ash, col.transform.position, Quaternion.identity);
                FindObjectOfType<AudioManager>().Play("Splash");
                Destroy(col.gameObject);
            }
        }
    }
}
