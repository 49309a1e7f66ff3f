/*
 * Plays the game's sounds by name and keeps one looping ambient track matched to the active scene.
 * Awake keeps the first AudioManager alive across scene loads and destroys any later copy. It then
 * gives each configured Sound its own AudioSource on this object, copying the Sound's clip,
 * volume, pitch and loop. Update polls the scene name every frame and uses the five noise flags so
 * each scene's ambient change runs once on entry instead of restarting the track every frame.
 * Other scripts trigger effects through Play and StopPlaying.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    /// <summary>
    /// Each flag marks one scene's ambient set as started: 1 Temple, 2 Beehive, 3 Menu, 4
    /// Waterfall, 5 Settings. Every branch in Update clears the other four, so at most one is true
    /// and moving to a different scene starts its track once.
    /// </summary>
    private bool noise1Playing;
    private bool noise2Playing;
    private bool noise3Playing;
    private bool noise4Playing;
    private bool noise5Playing;
    /// <summary>
    /// Set by the first AudioManager to wake; the other scripts shown find the manager with
    /// FindObjectOfType instead of reading this field.
    /// </summary>
    public static AudioManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from adding AudioSources or being kept across
            // scene loads.
            return;
        }

        DontDestroyOnLoad(gameObject);

        foreach (Sound sound in sounds)
        {
            // The base pitch copied here is overwritten by Play on every call.
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Menu" && noise3Playing == false)
        {
            StopPlaying("Ambient5");
            StopPlaying("Ambient");
            StopPlaying("Ambient2");
            StopPlaying("Ambient4");
            Play("Ambient3");
            noise4Playing = false;
            noise3Playing = true;
            noise1Playing = false;
            noise5Playing = false;
            noise2Playing = false;
        }

        if (SceneManager.GetActiveScene().name == "Temple" && noise1Playing == false)
        {
            StopPlaying("Ambient5");
            StopPlaying("Ambient2");
            StopPlaying("Ambient3");
            StopPlaying("Ambient4");
            Play("Ambient");
            noise4Playing = false;
            noise2Playing = false;
            noise3Playing = false;
            noise5Playing = false;
            noise1Playing = true;
        }

        if (SceneManager.GetActiveScene().name == "Beehive" && noise2Playing == false)
        {
            StopPlaying("Ambient5");
            StopPlaying("Ambient");
            StopPlaying("Ambient3");
            StopPlaying("Ambient4");
            Play("Ambient2");
            noise4Playing = false;
            noise3Playing = false;
            noise1Playing = false;
            noise5Playing = false;
            noise2Playing = true;
        }

        if (SceneManager.GetActiveScene().name == "Waterfall" && noise4Playing == false)
        {
            StopPlaying("Ambient5");
            StopPlaying("Ambient");
            StopPlaying("Ambient2");
            StopPlaying("Ambient3");
            Play("Ambient4");
            noise2Playing = false;
            noise3Playing = false;
            noise1Playing = false;
            noise5Playing = false;
            noise4Playing = true;
        }

        // Settings leaves Ambient4 unstopped and plays it together with Ambient5; calling Play on
        // Ambient4 restarts it from the beginning.
        if (SceneManager.GetActiveScene().name == "Settings" && noise5Playing == false)
        {
            StopPlaying("Ambient");
            StopPlaying("Ambient2");
            StopPlaying("Ambient3");
            Play("Ambient4");
            Play("Ambient5");
            noise2Playing = false;
            noise3Playing = false;
            noise1Playing = false;
            noise4Playing = false;
            noise5Playing = true;
        }

        // No flag guards this branch, so every frame in GameOver stops all five ambient sources;
        // clearing the flags makes the next scene start its track again.
        if (SceneManager.GetActiveScene().name == "GameOver")
        {
            StopPlaying("Ambient");
            StopPlaying("Ambient2");
            StopPlaying("Ambient3");
            StopPlaying("Ambient4");
            StopPlaying("Ambient5");
            noise2Playing = false;
            noise3Playing = false;
            noise1Playing = false;
            noise4Playing = false;
            noise5Playing = false;
        }
    }

    public void Play(string name)
    {
        // Array.Find returns the first Sound with a matching name, so duplicate names only ever
        // reach the first; no match logs a warning and returns.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found! loser");
            return;
        }
        // Pitch varies around the base by up to half of pitchVariance either way: pitch 1 with
        // pitchVariance 0.2 gives a value from 0.9 to 1.1.
        s.source.pitch = s.pitch * (1+ UnityEngine.Random.Range(-s.pitchVariance / 2f, s.pitchVariance / 2f));
        s.source.Play();
    }

    public void StopPlaying(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if(s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found! loser");
            return;
        }
        s.source.Stop();
    }
}
