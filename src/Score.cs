/*
 * Shows the running score and the saved best score for the active stage, and records stage
 * unlocks. Start resets the shared static score and shows the stored best score for the Beehive,
 * Temple or Waterfall scene. Update redraws the score text every frame. AddPoints raises the
 * score, saves a new best under that scene's PlayerPrefs key, and at a threshold spawns a particle
 * effect, plays "Victory" and writes the unlock level to "HasUnlocked".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class Score : MonoBehaviour
{


    /// <summary>
    /// Static, so every Score instance and any caller of AddPoints share one total; Start sets it
    /// back to zero when a scene begins.
    /// </summary>
    public static int score = 0;
  
    public TMP_Text scoreText;
    


    public TMP_Text hiScoreText;

    /// <summary>
    /// Points needed per scene: Beehive 450, Waterfall 300, Temple 700.
    /// </summary>
    private int unlockPoints1 = 450;
    private int unlockPoints2 = 300;
    private int unlockPoints3 = 700;
    public ParticleSystem newStageText;
    public ParticleSystem epicGamer;
    /// <summary>
    /// These flags make the effect and sound play at most once per scene load, even though
    /// AddPoints keeps passing the threshold check after it.
    /// </summary>
    bool hasVictoried1 = false;
    bool hasVictoried2 = false;
    bool hasVictoried3 = false;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        // Any other scene name leaves the best-score text unchanged.
        if (SceneManager.GetActiveScene().name == "Beehive")
        { 
            hiScoreText.text = "HiScore: " + PlayerPrefs.GetInt("HiveHighScore", 0).ToString();
        
        }
        if (SceneManager.GetActiveScene().name == "Temple")
        { 
            hiScoreText.text = "HiScore: " + PlayerPrefs.GetInt("TempleHighScore", 0).ToString();
        
        }
        if (SceneManager.GetActiveScene().name == "Waterfall")
        {  
            hiScoreText.text = "HiScore: " + PlayerPrefs.GetInt("WaterHighScore", 0).ToString();
        
        }
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = "Score: " + score.ToString();
    }

    public void AddPoints(int amount)
    {
        score += amount;
        if(SceneManager.GetActiveScene().name == "Beehive")
            {
                // With no default given, a missing key reads as 0, so the first positive score is
                // saved as a new best.
                if(score > PlayerPrefs.GetInt("HiveHighScore"))
                    {
                        PlayerPrefs.SetInt("HiveHighScore", score);
                        hiScoreText.text = ("HiScore: " + score.ToString());

                    }
                // Example: at 440 points, AddPoints(20) gives 460, which is at least 450; with
                // "HasUnlocked" still 0 the effect plays and 1 is saved. A later visit with level
                // 1 or higher skips the whole block.
                if (score >= unlockPoints1 && PlayerPrefs.GetInt("HasUnlocked") < 1)
                   { if (!hasVictoried1)
                     {
                        // Spawned at this object's x and y with z forced to 0.
                        Instantiate(newStageText , new Vector3(transform.position.x, transform.position.y, 0) , Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("Victory");
                        hasVictoried1 = true;
                     }
                        PlayerPrefs.SetInt("HasUnlocked", 1);
                       
                   }
            }
        if(SceneManager.GetActiveScene().name == "Temple")
            {
                if(score > PlayerPrefs.GetInt("TempleHighScore"))
                    {
                        PlayerPrefs.SetInt("TempleHighScore",score);
                        hiScoreText.text = ("HiScore: " + score.ToString());
                    }
                // Unlike the other scenes, the effect check also needs "HasUnlocked" below 3,
                // while the write of 3 happens on every call once the score reaches 700.
                if (score >= unlockPoints3)
                   { 
                     if (!hasVictoried3 && PlayerPrefs.GetInt("HasUnlocked") < 3)
                     {
                        Instantiate(epicGamer , new Vector3(transform.position.x, transform.position.y, 0) , Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("Victory");
                        hasVictoried3 = true;
                     }
                        PlayerPrefs.SetInt("HasUnlocked", 3);
                   }
            }
        if (SceneManager.GetActiveScene().name == "Waterfall")
            {
                if(score > PlayerPrefs.GetInt("WaterHighScore"))
                    {
                        PlayerPrefs.SetInt("WaterHighScore", score);
                        hiScoreText.text = ("HiScore: " + score.ToString());
                    }
                if (score >= unlockPoints2)
                   { 
                     if (!hasVictoried2 && PlayerPrefs.GetInt("HasUnlocked") < 2)
                     {
                        Instantiate(newStageText , new Vector3(transform.position.x, transform.position.y, 0) , Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("Victory");
                        hasVictoried2 = true;
                     }
                     // Guarded so that a stored level of 3 is never lowered to 2.
                     if (PlayerPrefs.GetInt("HasUnlocked") < 2)
                        PlayerPrefs.SetInt("HasUnlocked", 2);
                       
                   }
            }
    }
}
