/*
 * Sound holds one named clip with its volume, pitch, random pitch range and loop flag. The source
 * field is hidden in the Inspector.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Sound
{

    public string name;

    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;
    [Range(0f, 3f)]
    public float pitch;

    [Range(0f, 2f)]
    public float pitchVariance;

    [HideInInspector]
    public AudioSource source;
    public bool loop;
}
