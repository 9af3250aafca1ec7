/*
 * Gives each configured sound its own AudioSource at Start, copying clip, volume and loop, and
 * plays one by name.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public Sounds[] sounds;

    private void Start()
    {
        foreach (Sounds s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
    
            s.source.volume = s.volume;
    
            s.source.loop = s.isLoop;
        }
        
    }

    public void Play(string name)
    {
        // Array.Find yields null when no name matches, so calls need a listed name and must come
        // after Start.
        Sounds s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();
    }
}
