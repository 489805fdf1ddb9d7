using System.Collections.Generic;
using UnityEngine;

// The scene's sound player: clips indexed by sound id, one source per looping clip (so it can be stopped), one-shot sources reused when idle.
public class IceAudio : MonoBehaviour
{
    public List<AudioClip> clips = new List<AudioClip>();

    readonly Dictionary<int, AudioSource> loops = new Dictionary<int, AudioSource>();
    readonly List<AudioSource> shots = new List<AudioSource>();
    bool soundOff;

    // True stops and mutes every source, and Play does nothing, until set false.
    public bool SoundOff
    {
        get { return soundOff; }
        set
        {
            soundOff = value;
            var sources = new List<AudioSource>(loops.Values);
            sources.AddRange(shots);
            foreach (AudioSource source in sources)
            {
                if (source == null) continue;
                if (value) source.Stop();
                source.mute = value;
            }
        }
    }

    public void Play(int id, bool loop, float volume, float pitch, AudioRolloffMode rolloff, float delay)
    {
        if (soundOff || id < 0 || id >= clips.Count || clips[id] == null) return;
        AudioSource source;
        if (loop)
        {
            if (loops.TryGetValue(id, out source) && source != null && source.isPlaying) return;
            if (source == null) loops[id] = source = gameObject.AddComponent<AudioSource>();
        }
        else
        {
            shots.RemoveAll(s => s == null);
            source = shots.Find(s => !s.isPlaying);
            if (source == null) shots.Add(source = gameObject.AddComponent<AudioSource>());
        }
        source.clip = clips[id];
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.rolloffMode = rolloff;
        if (delay > 0) source.Play((ulong)(delay * 44100));
        else source.Play();
    }

    // Stops the looping source of clip id.
    public void Stop(int id)
    {
        AudioSource source;
        if (loops.TryGetValue(id, out source) && source != null) source.Stop();
    }
}
