/*
 * Plays interface sound effects through NGUITools at this component's volume and pitch, and starts
 * or stops a looping clip on the attached AudioSource. Each play method looks up the gameManager
 * on the object named "GameManager" again and returns silently when its _sfx value is 0.
 */
using UnityEngine;

public class soundManager : MonoBehaviour
{

    public AudioClip[] starsClips;
    public AudioClip[] sounds;

    private gameManager _gm;

    [Range(0.0f, 1.0f)]
    public float volume = 1f;
    [Range(0.0f, 2.0f)]
    public float pitch = 1f;

    void Start()
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();


    }

    public void SetVolume(float volume)
    {
        // Sets NGUI's global sound volume; the parameter hides the volume field, which stays
        // unchanged.
        NGUITools.soundVolume = volume;
        Debug.Log("Setting volume to " + volume);
    }

    public void PlayStarSound(int i)
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        if (_gm._sfx == 0) return;
        // starsClips is indexed from 1, so i of 1 plays starsClips[0].
        NGUITools.PlaySound(starsClips[i - 1], volume, pitch);
    }
    public void PlaySelectedSound(int i)
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        if (_gm._sfx == 0) return;

        NGUITools.PlaySound(sounds[i], volume, pitch);
        Debug.Log("Playgin sound " + i);

    }

    public void PlaySelectedSoundSilently(int i)
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        if (_gm._sfx == 0) return;

        // Uses a third of the volume, for example about 0.33 when volume is 1.
        NGUITools.PlaySound(sounds[i], volume / 3, pitch);
        Debug.Log("Playgin sound silently" + i);


    }

    public void PlayLoopedSound(int i)
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        if (_gm._sfx == 0) return;

        // Starts the clip only when it is not already playing, so repeated calls don't restart it.
        if (!GetComponent<AudioSource>().isPlaying)
            GetComponent<AudioSource>().Play();

    }

    public void StopLoopedSound(int i)
    {
        if (GetComponent<AudioSource>().isPlaying)
            GetComponent<AudioSource>().Stop();

    }
}
