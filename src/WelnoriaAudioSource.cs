using UnityEngine;

/// <summary>
/// Wraps an AudioSource so that every sound follows the volume settings: the source plays at
/// volume * masterVolume * the volume of its type (sfx, ambient or music). Also plays one-off sounds
/// on pooled objects that switch themselves off when the clip is over.
/// </summary>
public class WelnoriaAudioSource : MonoBehaviour {

    // The four settings run from 0 to 1 (VolumeSliderButton, GameState.LoadAudioLevels). Changing one
    // makes every source re-apply its volume through updateVolume.
    static float _masterVolume = 1f;
    static float _sfxVolume = 1f;
    static float _ambientVolume = 1f;
    static float _musicVolume = 1f;

    public static float masterVolume {
        get { return _masterVolume; }
        set { _masterVolume = value; updateVolume = 2; }
    }
    public static float sfxVolume {
        get { return _sfxVolume; }
        set { _sfxVolume = value; updateVolume = 2; }
    }
    public static float ambientVolume {
        get { return _ambientVolume; }
        set { _ambientVolume = value; updateVolume = 2; }
    }
    public static float musicVolume {
        get { return _musicVolume; }
        set { _musicVolume = value; updateVolume = 2; }
    }

    /// <summary>
    /// Frames left in which every source re-applies its volume. A setting change sets it to 2 and
    /// Game.Update takes one off per frame, so each source sees it at least once in the next frame,
    /// whichever order the scripts update in.
    /// </summary>
    public static int updateVolume;

    public AudioType type;
    /// <summary>Play() picks one of these at random.</summary>
    public AudioClip[] clips = new AudioClip[0];
    /// <summary>This source's own volume, 0 to 1, before the settings are applied.</summary>
    public float volume = 1f;
    public bool loop;
    public bool playOnAwake = true;

    public AudioSource audioSource;

    public bool isPlaying {
        get { return audioSource.isPlaying; }
    }

    // Set on pooled objects handed out by PlayInstance: they switch themselves off when the clip is
    // over.
    bool isInstance;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        // Playing on awake is done here, from this component's own setting.
        audioSource.playOnAwake = false;
        audioSource.loop = loop;
        changeVolume(volume);
        if (playOnAwake) {
            Play();
        }
    }

    /// <summary>
    /// Runs Awake again, for a component added at run time: AddComponent wakes it before the caller
    /// has set its type, clips, loop, playOnAwake and volume.
    /// </summary>
    public void ForceAwake() {
        Awake();
    }

    void Update() {
        if (updateVolume > 0) {
            changeVolume(volume);
        }
        if (isInstance && !audioSource.isPlaying) {
            gameObject.SetActive(false);
        }
    }

    public void changeVolume(float v) {
        volume = v;
        audioSource.volume = v * masterVolume * typeVolume();
    }

    float typeVolume() {
        switch (type) {
            case AudioType.Effect:
                return sfxVolume;
            case AudioType.Ambient:
                return ambientVolume;
            default:
                return musicVolume;
        }
    }

    /// <summary>
    /// Starts a random one of clips (or the AudioSource's own clip when clips is empty) at the
    /// current volume settings; a paused source resumes.
    /// </summary>
    public void Play() {
        if (clips.Length > 0) {
            audioSource.clip = clips[Random.Range(0, clips.Length)];
        }
        changeVolume(volume);
        audioSource.Play();
    }

    public void Stop() {
        audioSource.Stop();
    }

    public static WelnoriaAudioSource PlayInstance(AudioClip clip, AudioType type = AudioType.Effect, Transform parent = null, float volume = 1f, float pitch = 1f, float spatialBlend = 0f) {
        return PlayInstance(new AudioClip[] { clip }, type, parent, volume, pitch, spatialBlend);
    }

    /// <summary>
    /// Plays a random one of clips once on an object from ObjectPool.audioPlayerPool, which switches
    /// itself off when the clip is over. With a parent the sound sits on it and moves with it (and goes
    /// when it is destroyed); without one it stays under the pool. spatialBlend 0 is a flat 2D sound, 1
    /// a fully positional one.
    /// </summary>
    public static WelnoriaAudioSource PlayInstance(AudioClip[] clips, AudioType type = AudioType.Effect, Transform parent = null, float volume = 1f, float pitch = 1f, float spatialBlend = 0f) {
        ObjectPool pool = ObjectPool.audioPlayerPool;
        Transform holder = parent != null ? parent : pool.transform;
        GameObject ob = pool.get(holder.position);
        ob.transform.parent = holder;

        WelnoriaAudioSource source = ob.GetComponent<WelnoriaAudioSource>();
        source.isInstance = true;
        source.type = type;
        source.clips = clips;
        source.volume = volume;
        source.audioSource.pitch = pitch;
        source.audioSource.spatialBlend = spatialBlend;
        source.Play();
        return source;
    }
}
