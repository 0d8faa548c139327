/*
 * Plays zone clips through one AudioSource per AudioType, each created the first time its type is
 * used, on a singleton that survives scene loads. PlayZoneAudio decides on each call whether to
 * ignore the clip, start it at once on an idle source, or hand it to FadeOutAndPlay.
 * FadeOutAndPlay fades the current clip out over fadeDuration, then fades the new one in. The
 * fades map holds the running fade for each type, so a newer request on that type stops the older
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    private Dictionary<AudioType, AudioSource> audioSources = new Dictionary<AudioType, AudioSource>();

    public float fadeDuration = 1f; // Fade s�resi
    private HashSet<AudioClip> playedOnce = new HashSet<AudioClip>(); // �alinanlar�n kaydedildi�i HashSet
    private Dictionary<AudioType, Coroutine> fades = new Dictionary<AudioType, Coroutine>(); // one fade per source

    /// <summary>
    /// The first instance becomes Instance and persists across scene loads; any later copy destroys
    /// its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayZoneAudio(AudioType type, AudioClip clip, float volume = 1f, bool loop = true)
    {
        if (clip == null)
        {
            
            return;
        }

        // Tek s�ferlik sesleri kontrol et
        if (type == AudioType.OneShot && playedOnce.Contains(clip))
        {
            return;
        }

        // The clip is recorded before it plays, so a OneShot clip plays at most once while this
        // object lives, even across scenes.
        if (type == AudioType.OneShot)
        {
            playedOnce.Add(clip); // Tek s�ferlik olarak kaydediyoruz
        }

        if (!audioSources.ContainsKey(type))
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            audioSources[type] = source;
        }

        AudioSource zoneSource = audioSources[type];

        // If the same clip is already playing, neither branch runs, so its volume and loop
        // settings stay as they are.
        if (zoneSource.isPlaying && zoneSource.clip != clip)
        {
            // A fade still running on this source stops, and the new one goes on from its volume.
            if (fades.TryGetValue(type, out Coroutine fade)) StopCoroutine(fade);
            fades[type] = StartCoroutine(FadeOutAndPlay(zoneSource, clip, volume, loop));
        }
        else if (!zoneSource.isPlaying)
        {
            zoneSource.clip = clip;
            zoneSource.volume = volume;
            zoneSource.loop = loop;
            zoneSource.Play();
        }
    }

    private System.Collections.IEnumerator FadeOutAndPlay(AudioSource source, AudioClip newClip, float volume, bool loop)
    {
        float startVol = source.volume;
        float timer = 0f;

        // With fadeDuration 1 and 0.02 s frames, about fifty steps lower the volume; Lerp clamps t
        // at 1, so the last step lands on 0. If fadeDuration is 0, both loops are skipped and the
        // clip switches straight to the target volume.
        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            source.volume = Mathf.Lerp(startVol, 0f, timer / fadeDuration);
            yield return null;
        }

        source.Stop();
        source.clip = newClip;
        source.volume = 0f;
        source.loop = loop;
        source.Play();

        timer = 0f;
        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            source.volume = Mathf.Lerp(0f, volume, timer / fadeDuration);
            yield return null;
        }

        source.volume = volume;
    }
}
