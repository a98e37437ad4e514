/*
 * Keeps every Music component's AudioSource at one shared volume. The volume is stored under
 * MusicVolume, defaults to 1 and is loaded in the static constructor. Instances register in a
 * static list in Awake, and MusicVolume applies a value to each live one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Music : MonoBehaviour
{
    static List<Music> obiekty;
    public static float musicVolume;
    static Music()
    {
        obiekty = new List<Music>();
        musicVolume = 1;
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", musicVolume);
    }

    void Awake()
    {
        // Only the first registrant applies the stored volume, one frame later.
        if (obiekty.Count == 0)
        {
            StartCoroutine(SetMusicVolumeOnStart());
        }
        obiekty.Add(this);
    }
    public static void MusicVolume(float v)
    {
        foreach(Music k in obiekty)
        {
            if(k)
            k.ChangeMusicVolume(v);
        }
        PlayerPrefs.SetFloat("MusicVolume", v);
        musicVolume = v;
    }

    void ChangeMusicVolume(float v)
    {
        if(audio)
        audio.volume = v;
    }

    System.Collections.IEnumerator SetMusicVolumeOnStart()
    {
        yield return 0;
        MusicVolume(musicVolume);
    }

    public static void Clean()
    {
        obiekty = new List<Music>();
    }
}
