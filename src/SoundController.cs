using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sound effects through a ring of sources (routed to the SFX mixer group), so pan, pitch
/// and volume stay per sound while several overlap.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    // Indexed by Sounds.
    public Sound[] sounds;
    public AudioSource[] sources;
    int next;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A positional sound is panned by x against the camera, full left or right at the view's
    /// edges; delay holds it back that many seconds.
    /// </summary>
    public void PlaySound(Sounds sound, float volume = 1f, bool positional = false, float x = 0f, float delay = 0f)
    {
        StartCoroutine(Play(RandomClip(sound), volume, positional ? Pan(x) : 0, 1, delay));
    }

    public void PlaySound(AudioClip clip, bool positional = false, float x = 0f)
    {
        StartCoroutine(Play(clip, 1, positional ? Pan(x) : 0, 1, 0));
    }

    public void PlaySoundCustomPitch(Sounds sound, float pitch)
    {
        StartCoroutine(Play(RandomClip(sound), 1, 0, pitch, 0));
    }

    AudioClip RandomClip(Sounds sound)
    {
        AudioClip[] clips = sounds[(int)sound].clips;
        return clips[Random.Range(0, clips.Length)];
    }

    float Pan(float x)
    {
        Camera cam = Camera.main;
        return Mathf.Clamp((x - cam.transform.position.x) / (cam.orthographicSize * cam.aspect), -1, 1);
    }

    IEnumerator Play(AudioClip clip, float volume, float pan, float pitch, float delay)
    {
        for (float t = 0; t < delay; t += Time.deltaTime)
        {
            yield return null;
        }
        AudioSource s = sources[next];
        next = (next + 1) % sources.Length;
        s.clip = clip;
        s.volume = volume;
        s.panStereo = pan;
        s.pitch = pitch;
        s.Play();
    }
}
