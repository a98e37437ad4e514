/*
 * A scene-wide sound player. It keeps assignable clips and offers static methods that play them as
 * one-shots, so other scripts need no reference to it. Awake stores the component in a static
 * field, and every method reads its clips through that field, so the methods depend on Awake
 * having run. Methods without a parameter play on this object's own source. Methods taking an
 * AudioSource play on the caller's source instead. Methods backed by an array pick one clip at
 * random on each call.
 */
using UnityEngine;

class AudioManager : MonoBehaviour
{
    static AudioManager instance;
    /// <summary>
    /// Each Awake overwrites the static field, so if there are several instances, the last one to
    /// wake is used.
    /// </summary>
    void Awake() { instance = this; }

    public AudioClip jablko;
    public AudioClip krzak;
    public AudioClip kloda;
    public AudioClip pszczoly;
    public AudioClip pszczolyHit;
    public AudioClip swimming;
    public AudioClip drowning;
    /// <summary>
    /// The arrays need at least one clip, because every index into them is derived from their
    /// length.
    /// </summary>
    public AudioClip[] autoHit;
    public AudioClip[] klakson;
    public AudioClip[] ladowanie;
    public AudioClip[] odzywki;
    public AudioClip[] butelka;
    public AudioClip[] bek;
    public AudioClip[] trzaskwnyk;
    public AudioClip[] punchLos;
    public static void PlayJablko()
    {
        instance.audio.PlayOneShot(instance.jablko, 1f);
    }
    public static void PlayKrzak()
    {
        instance.audio.PlayOneShot(instance.krzak, 1f);
    }
    public static void Playpszczoly()
    {
        instance.audio.PlayOneShot(instance.pszczoly, 1f);
    }
    public static void PlaypszczolyHit()
    {
        instance.audio.PlayOneShot(instance.pszczolyHit, 1f);
    }
    public static void PlayKlody()
    {
        instance.audio.PlayOneShot(instance.kloda, 1f);
    }
    public static void PlayHitByAuto()
    {
        // A value from 0 to 99 taken modulo the length always lands in range; with three clips, 47
        // % 3 = 2 selects the third clip.
        instance.audio.PlayOneShot(instance.autoHit[Random.Range(0, 100) % instance.autoHit.Length], 1f);
    }
    public static void PlayLadowanie()
    {
        instance.audio.PlayOneShot(instance.ladowanie[Random.Range(0, 100) % instance.ladowanie.Length], 1f);
    }
    public static void PlayKlakson()
    {
        // The integer Random.Range excludes its max, so the length picks any clip.
        instance.audio.PlayOneShot(instance.klakson[Random.Range(0, instance.klakson.Length)], 1f);
    }
    public static void PlayOdzywki(AudioSource AS)
    {
        // Plays on the caller's source so the sound comes from that object.
        AS.audio.PlayOneShot(instance.odzywki[Random.Range(0, instance.odzywki.Length)], 1f);
    }
    public static void PlayTrzaskSzklo(AudioSource AS)
    {
        AS.audio.PlayOneShot(instance.butelka[Random.Range(0, instance.butelka.Length)], 1f);
    }
    public static void PlayBek(AudioSource AS)
    {
        AS.audio.PlayOneShot(instance.bek[Random.Range(0, instance.bek.Length)], 1f);
    }
    public static void PlayWnyki()
    {
        instance.audio.PlayOneShot(instance.trzaskwnyk[Random.Range(0, instance.trzaskwnyk.Length)], 1f);
    }
    public static void PlayPunch()
    {
        instance.audio.PlayOneShot(instance.punchLos[Random.Range(0, instance.punchLos.Length)], 1f);
    }
    public static void PlayDrowning(AudioSource AS)
    {
        AS.audio.PlayOneShot(instance.drowning,1f);
    }
}
