/*
 * Plays, stops and checks sounds that the subclass's GetAudioSource looks up by name. Every name
 * passed to PlayMusic is remembered, and StopAllEffect leaves sources with those names playing.
 * For sounds that overlap, the pools map each name to an AudioSourceRecycle. It hands out
 * AudioSourceAccess wrappers, and each wrapper pushes itself back onto its pool's shared free
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Plays, by name, the audio sources a subclass finds. Sounds that may overlap take copies of their
/// source from a pool per name (GetOrNewAudioSourceRecycle) and give them back with Release.
/// </summary>
public abstract class AbsSoundManager<T> : SingletonScript<T> where T : MonoBehaviour
{
    /// <summary>
    /// One pool per name, made on first request and kept for the manager's whole life.
    /// </summary>
    private Dictionary<string, AudioSourceRecycle> recycles = new Dictionary<string, AudioSourceRecycle>();
    /// <summary>
    /// Names are never removed from this list. StopAllEffect compares them with each source's
    /// GameObject name, so a music source must be named like its key or it is stopped with the
    /// effects.
    /// </summary>
    private List<string> musics = new List<string>();

    public abstract AudioSource GetAudioSource(string name);

    public virtual void PlayMusic(string name)
    {
        AudioSource source = GetAudioSource(name);
        // A music source that is already playing is left alone, so repeated calls don't restart
        // it. A missing source is skipped without error.
        if (source != null && !source.isPlaying)
        {
            if (!musics.Contains(name))
            {
                musics.Add(name);
            }
            source.Play();
        }
    }

    public virtual void PlayEffect(string name, bool restart = false)
    {
        AudioSource source = GetAudioSource(name);
        // With restart false, an effect that is already playing keeps going. With restart true,
        // Play starts it again from the beginning.
        if (source != null && (restart || !source.isPlaying))
        {
            source.Play();
        }
    }

    public virtual void PlayEffect(string name, Vector3 position)
    {
        AudioSource source = GetAudioSource(name);
        if (source != null)
        {
            // Moves the one shared source, so later plays of this name start from the new position
            // too.
            source.transform.position = position;
            source.Play();
        }
    }

    public bool IsPlaying(string name)
    {
        AudioSource source = GetAudioSource(name);
        return source != null && source.isPlaying;
    }

    public void StopMusic(string name)
    {
        // Music and effects stop the same way. Stopping does not remove the name from the music
        // list.
        StopEffect(name);
    }

    public void StopEffect(string name)
    {
        AudioSource source = GetAudioSource(name);
        if (source != null)
        {
            source.Stop();
        }
    }

    public void StopAllEffect()
    {
        // Unity gives instantiated copies a "(Clone)" suffix, so pooled copies never match a music
        // name and are stopped here like effects when they are active children.
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
        {
            if (!musics.Contains(source.name))
            {
                source.Stop();
            }
        }
    }

    public void WarmUp(string name)
    {
        // Creates the pool ahead of first use. It makes no copies; copies appear only on Retain.
        GetOrNewAudioSourceRecycle(name);
    }

    public AudioSourceRecycle GetOrNewAudioSourceRecycle(string name)
    {
        AudioSourceRecycle recycle;
        if (!recycles.TryGetValue(name, out recycle))
        {
            // A null source is stored too, so every later Retain for this name returns null
            // without another lookup.
            recycle = new AudioSourceRecycle(GetAudioSource(name));
            recycles[name] = recycle;
        }
        return recycle;
    }

    /// <summary>
    /// Copies of one source; Retain gives a free one or a new copy, null when there is no source.
    /// </summary>
    public class AudioSourceRecycle
    {
        private AudioSource source;
        private Stack<AudioSourceAccess> free = new Stack<AudioSourceAccess>();

        public AudioSourceRecycle(AudioSource source)
        {
            this.source = source;
        }

        public AudioSourceAccess Retain()
        {
            if (source == null)
            {
                return null;
            }
            // A released copy is reused before another is cloned. The pool therefore grows only to
            // the largest number of copies in use at once.
            if (free.Count > 0)
            {
                return free.Pop();
            }
            GameObject copy = (GameObject)Object.Instantiate(source.gameObject);
            // The copy gets the original's parent.
            copy.transform.parent = source.transform.parent;
            // The new access reaches the free stack only when its holder calls Release.
            return new AudioSourceAccess(copy.GetComponent<AudioSource>(), free);
        }
    }

    public class AudioSourceAccess
    {
        public AudioSource audio;
        private Stack<AudioSourceAccess> free;

        public AudioSourceAccess(AudioSource audio, Stack<AudioSourceAccess> free)
        {
            this.audio = audio;
            this.free = free;
        }

        public void Release()
        {
            // Pushes itself back without stopping its sound, and the next Retain for this name
            // gets this copy. Releasing the same access twice puts it on the stack twice, so two
            // later Retain calls would share one copy.
            free.Push(this);
        }
    }
}
