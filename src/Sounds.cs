/*
 * Holds inspector-editable settings for one sound; AudioManager fills source at runtime.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sounds
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    public bool isLoop;

    [HideInInspector]
    public AudioSource source;
}
