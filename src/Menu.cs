/*
 * Runs one-button menus in the Menu, LevelSelect, Settings and GameOver scenes. The Selection
 * coroutine moves the highlight to the next button on a timer, and any key press activates
 * whichever button is highlighted. Update enables only the selected Button component, loads scenes
 * by build index, and reads or writes the HasUnlocked, LevelNum, GunSpeed and ButtonSpeed
 * preferences. In the Temple, Waterfall and Beehive scenes it also loads scene 6 once no ammo and
 * no ball have remained for maxWaitTime seconds. With notMenu set, no selection runs and only that
 * level check is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Each scene's block indexes a fixed number of entries: three in Menu, four in LevelSelect,
    /// seven in Settings and two in GameOver. selAmount is the array length, so selected cycles
    /// through every entry.
    /// </summary>
    public Button[] buttons;
    private int selected;
    private int selAmount;
    public bool notMenu;
    /// <summary>
    /// Seconds between highlight steps for ButtonSpeed 0; fastSelTime is used for 2 and slowSelTime
    /// for 1.
    /// </summary>
    public float selTime = 1f;
    public float fastSelTime = 0.7f;
    public float slowSelTime = 1.7f;
    /// <summary>
    /// Countdown before the level scenes load scene 6; refilled to maxWaitTime every frame while a
    /// shot or a ball remains.
    /// </summary>
    private float waitTime;
    public float maxWaitTime = 0.3f;
    public GameObject lock1;
    public GameObject lock2;
    public TMP_Text unlockText;
    public SpriteRenderer epicGamer;
    // Start is called before the first frame update
    void Start()
    {
        selAmount = buttons.Length;

        // Without the coroutine, selected stays 0.
        if (notMenu == false)
            StartCoroutine("Selection");
    }

    // Update is called once per frame
    void Update()
    {
        // FindObjectOfType returns null when no Ball exists, which reads as false here. Example:
        // the last ball explodes with ammo at 0, so waitTime falls from 0.3 and scene 6 loads
        // about 0.3 seconds later.
        if ((Gun.ammo > 0|| FindObjectOfType<Ball>())) 
            waitTime = maxWaitTime;

        // waitTime also counts down in menu scenes but is only checked in the level scenes.
        waitTime -= Time.deltaTime;
        if (notMenu == false)
        {
            if (SceneManager.GetActiveScene().name == "Menu")
            {
                // HasUnlocked 3 shows the epicGamer sprite in white; any other value makes it
                // fully transparent.
                if (PlayerPrefs.GetInt("HasUnlocked") != 3)
                    epicGamer.color = new Color(0, 0, 0, 0);
                if (PlayerPrefs.GetInt("HasUnlocked") == 3)
                    epicGamer.color = Color.white;
                if (selected == 0)
                {
                    buttons[0].enabled = true;
                    // Disabling the other Button components leaves only the highlighted one
                    // active, so each block's assignments must cover every button in that scene.
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        // Scenes are loaded by build index; LoadScene completes on the next frame,
                        // so the rest of this Update still runs.
                        SceneManager.LoadScene(1);
                    }
                }

                if (selected == 1)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = true;
                    buttons[2].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");

                        SceneManager.LoadScene(5);
                    }
                }

                if (selected == 2)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = true;

                    if (Input.anyKeyDown)
                    {
                        // Application.Quit has no effect in the editor.
                        Application.Quit();
                    }
                }
            }

            if (SceneManager.GetActiveScene().name == "LevelSelect")
            {
                // The checks run in ascending order and each later one overwrites the text, so the
                // highest stage reached wins. For HasUnlocked 2 the Temple message shows and both
                // locks are destroyed.
                if(PlayerPrefs.GetInt("HasUnlocked") == 0)
                    unlockText.text = "Get 450 points on Beehive to unlock Waterfall";
                if (PlayerPrefs.GetInt("HasUnlocked") >= 1)
                {
                    unlockText.text = "Get 300 points on Waterfall to unlock Temple";
                    Destroy(lock1);
                }
                if (PlayerPrefs.GetInt("HasUnlocked") >= 2)
                {
                    unlockText.text = "Get 700 points on Temple to become epic gamer";
                    Destroy(lock2);
                }
                if (PlayerPrefs.GetInt("HasUnlocked") >= 3)
                    unlockText.text = "Nice. You are now an epic gamer";
                if (selected == 0)
                {
                    buttons[0].enabled = true;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        SceneManager.LoadScene(2);
                        // LevelNum is written after LoadScene and still takes effect because the
                        // load finishes next frame. GameOver reads it to restart the same level,
                        // mapping 0, 1 and 2 to indices 2, 3 and 4.
                        PlayerPrefs.SetInt("LevelNum", 0);
                    }
                }

                if (selected == 1)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = true;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;

                    // A locked level plays Donk instead of loading; this button unlocks at
                    // HasUnlocked 1 and the next one at 2.
                    if (Input.anyKeyDown && PlayerPrefs.GetInt("HasUnlocked") >= 1)
                    {
                        Destroy(lock1);
                        FindObjectOfType<AudioManager>().Play("Special");
                        SceneManager.LoadScene(3);
                        PlayerPrefs.SetInt("LevelNum", 1);
                    }
                    else if (Input.anyKeyDown && PlayerPrefs.GetInt("HasUnlocked") < 1)
                        FindObjectOfType<AudioManager>().Play("Donk");
                }

                if (selected == 2)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = true;
                    buttons[3].enabled = false;

                    if (Input.anyKeyDown && PlayerPrefs.GetInt("HasUnlocked") >= 2)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        SceneManager.LoadScene(4);
                        PlayerPrefs.SetInt("LevelNum", 2);
                    }
                    else if (Input.anyKeyDown && PlayerPrefs.GetInt("HasUnlocked") < 2)
                        FindObjectOfType<AudioManager>().Play("Donk");
                }

                if (selected == 3)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = true;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        // Back returns to scene 0, the same index loaded by Settings' last button
                        // and GameOver's second button.
                        SceneManager.LoadScene(0);
                    }
                }
            }

            if (SceneManager.GetActiveScene().name == "Settings")
            {
                // Settings maps buttons 0 to 2 to GunSpeed 2, 0 and 1, and buttons 3 to 5 to
                // ButtonSpeed 2, 0 and 1; button 6 returns to scene 0. Gun reads GunSpeed every
                // physics step and Selection reads ButtonSpeed before each wait, so a change
                // applies without reloading.
                if (selected == 0)
                {
                    buttons[0].enabled = true;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;
                    buttons[4].enabled = false;
                    buttons[5].enabled = false;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        PlayerPrefs.SetInt("GunSpeed", 2);
                    }
                }

                if (selected == 1)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = true;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;
                    buttons[4].enabled = false;
                    buttons[5].enabled = false;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        PlayerPrefs.SetInt("GunSpeed", 0);
                    }
                }

                if (selected == 2)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = true;
                    buttons[3].enabled = false;
                    buttons[4].enabled = false;
                    buttons[5].enabled = false;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        PlayerPrefs.SetInt("GunSpeed", 1);
                    }
                }

                if (selected == 3)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = true;
                    buttons[4].enabled = false;
                    buttons[5].enabled = false;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        PlayerPrefs.SetInt("ButtonSpeed", 2);
                    }
                }

                if (selected == 4)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;
                    buttons[4].enabled = true;
                    buttons[5].enabled = false;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        PlayerPrefs.SetInt("ButtonSpeed", 0);
                        FindObjectOfType<AudioManager>().Play("Special");
                    }
                }

                if (selected == 5)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;
                    buttons[4].enabled = false;
                    buttons[5].enabled = true;
                    buttons[6].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        PlayerPrefs.SetInt("ButtonSpeed", 1);
                        FindObjectOfType<AudioManager>().Play("Special");
                    }
                }

                if (selected == 6)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = false;
                    buttons[2].enabled = false;
                    buttons[3].enabled = false;
                    buttons[4].enabled = false;
                    buttons[5].enabled = false;
                    buttons[6].enabled = true;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        SceneManager.LoadScene(0);
                    }
                }
            }
            // Retry reloads the level that LevelNum points to; with no matching value, only the
            // Special sound plays.
            if (SceneManager.GetActiveScene().name == "GameOver")
            {
                if (selected == 0)
                {
                    buttons[0].enabled = true;
                    buttons[1].enabled = false;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        if (PlayerPrefs.GetInt("LevelNum") == 0)
                            SceneManager.LoadScene(2);
                        if (PlayerPrefs.GetInt("LevelNum") == 1)
                            SceneManager.LoadScene(3);
                        if (PlayerPrefs.GetInt("LevelNum") == 2)
                            SceneManager.LoadScene(4);
                    }
                }

                if (selected == 1)
                {
                    buttons[0].enabled = false;
                    buttons[1].enabled = true;

                    if (Input.anyKeyDown)
                    {
                        FindObjectOfType<AudioManager>().Play("Special");
                        SceneManager.LoadScene(0);
                    }
                }
            }
        }

        // This runs regardless of notMenu, so a level scene using the script with notMenu set
        // still gets the game-over load.
        if(SceneManager.GetActiveScene().name == "Temple" || SceneManager.GetActiveScene().name == "Waterfall" || SceneManager.GetActiveScene().name == "Beehive")
        {
            if (waitTime <= 0)
                SceneManager.LoadScene(6);
        }
    }

    /// <summary>
    /// Each pass waits for the time matching ButtonSpeed, then advances selected with wraparound:
    /// with three buttons, selected 2 becomes (2 + 1) % 3 = 0. An unset ButtonSpeed reads 0 and
    /// uses selTime.
    /// </summary>
    IEnumerator Selection()
    {
        while(true)
        {
            if (PlayerPrefs.GetInt("ButtonSpeed") == 0)
            {
                yield return new WaitForSeconds(selTime);
                selected = (selected + 1) % selAmount;
            }
            if (PlayerPrefs.GetInt("ButtonSpeed") == 2)
            {
                yield return new WaitForSeconds(fastSelTime);
                selected = (selected + 1) % selAmount;
            }
            if (PlayerPrefs.GetInt("ButtonSpeed") == 1)
            {
                yield return new WaitForSeconds(slowSelTime);
                selected = (selected + 1) % selAmount;
            }

        }
    }
    private enum MenuButtons
    {
        Play,
        Settings,
        Quit,
        Back,
        Button5,
        Button6,
        Button7
    }
}
