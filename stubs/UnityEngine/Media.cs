// Stands in for Unity's Animation, AnimationClip, AudioSource, AudioClip, ParticleSystem, Renderer, MeshRenderer and Material:
// no art or sound; each plays for its length in game time and records what it played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public static float DefaultLength = 0.5f;
        float? _length;
        public float length { get => _length ?? DefaultLength; set => _length = value; }
        // Host: the scale the clip's art leaves its object at, set when it is played; null when it moves nothing.
        public Vector3? localScale;
    }

    public class AudioClip : Object
    {
        public static float DefaultLength = 1f;
        float? _length;
        public float length { get => _length ?? DefaultLength; set => _length = value; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip = new AnimationClip { name = "default" };
        [NonSerialized] readonly Dictionary<string, AnimationClip> named = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float endTime;

        public bool isPlaying => playing != null && Time.time + 1e-4f < endTime;
        public bool IsPlaying(string name) => isPlaying && playing.name == name;

        public bool Play()
        {
            if (clip is null) return false;
            return Start(clip);
        }

        // A name that is not the clip's plays a blank clip of that name.
        public bool Play(string name)
        {
            if (clip is null || clip.name != name)
            {
                if (!named.TryGetValue(name, out AnimationClip c)) named[name] = c = new AnimationClip { name = name };
                return Start(c);
            }
            return Start(clip);
        }

        bool Start(AnimationClip c)
        {
            playing = c;
            endTime = Time.time + c.length;
            if (c.localScale.HasValue) transform.localScale = c.localScale.Value;
            return true;
        }

        public void Stop() => playing = null;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        // Host: the names of the clips played, in order (Play and PlayOneShot).
        [NonSerialized] public List<string> Played = new List<string>();
        public string LastPlayed => Played.Count > 0 ? Played[Played.Count - 1] : null;
        float endTime;
        bool playing;

        // A looping source plays until Stop, another for its clip's length.
        public bool isPlaying => playing && (loop || Time.time + 1e-4f < endTime);

        public void Play()
        {
            if (clip is null) return;
            Played.Add(clip.name);
            playing = true;
            endTime = Time.time + clip.length;
        }

        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        // Host: how many times Play was called.
        public int PlayCount;
        float endTime = float.MinValue;

        public bool isPlaying => Time.time + 1e-4f < endTime;

        public void Play()
        {
            PlayCount++;
            endTime = Time.time + duration;
        }

        public void Stop() => endTime = float.MinValue;
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material { name = "blank" };
    }

    public class MeshRenderer : Renderer { }
}
