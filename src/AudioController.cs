/*
 * Plays named clips through one AudioSource per Sound, created in Awake, which must run before any
 * Play call. Besides direct plays it offers a random pick among clips "1" to "7" and a stepping
 * sequence whose counter, sound_cnt, advances on each playSound and returns to 1 when "Fail"
 * plays.
 */
using System;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public Sound[] sounds;

    /// <summary>
    /// Next step of the playSound sequence: 1 to 7 pick that clip, and it stops rising at 8.
    /// </summary>
    public int sound_cnt = 1;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }

    public void Play(string name)
    {
        // The name must match an entry; Array.Find returns null otherwise and the next line
        // throws.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();

        if (name == "Fail")
        {
            resetSound();
        }
    }

    public void resetSound()
    {
        sound_cnt = 1;
    }

    public void PlayRand()
    {
        // The upper bound of the int Range is exclusive: 8 draws 1 to 7.
        int rand = UnityEngine.Random.Range(1, 8);
        string s = "1";
        switch(rand)
        {
            case (1):
                s = "1";
                break;
            case (2):
                s = "2";
                break;
            case (3):
                s = "3";
                break;
            case (4):
                s = "4";
                break;
            case (5):
                s = "5";
                break;
            case (6):
                s = "6";
                break;
            case (7):
                s = "7";
                break;
        }
        Play(s);
    }

    public void playSound()
    {
        string s = "1";
        switch (sound_cnt)
        {
            case (1):
                s = "1";
                break;
            case (2):
                s = "2";
                break;
            case (3):
                s = "3";
                break;
            case (4):
                s = "4";
                break;
            case (5):
                s = "5";
                break;
            case (6):
                s = "6";
                break;
            case (7):
                s = "7";
                break;
        }
        // Trace from 1: successive calls play "1" through "7", then the counter sits at 8, where
        // no case matches, so later calls play "1" until resetSound.
        if (sound_cnt < 8)
        {
            sound_cnt++;
        }
        // Plays on the first AudioController found in the scene, not necessarily this instance.
        FindObjectOfType<AudioController>().Play(s);
    }
}
