// Stand-in for UnityEngine's rendering, animation and audio components. Nothing is drawn,
// animated or heard: renderers hold their colour, material and bounds, the host sets what is
// visible and which animator state is current, and audio sources record what they play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Renderer : Component
    {
        [NonSerialized] bool visible = true;
        public Material material { get; set; }

        // Renderer.isVisible is the host's: a change sends OnBecameVisible or OnBecameInvisible.
        public bool isVisible
        {
            get => visible;
            internal set
            {
                if (visible == value) return;
                visible = value;
                Engine.Send(go, value ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public Bounds bounds => new Bounds(transform.position, sprite != null ? sprite.bounds.size : Vector3.zero);
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float bounceIntensity { get; set; } = 1;
        public float range { get; set; } = 10;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] internal readonly HashSet<string> triggers = new HashSet<string>();
        internal AnimatorStateInfo state; // copied by Instantiate, as a clone starts in its prefab's state
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void Play(string stateName) => state.stateName = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] internal readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play()
        {
            played.Add(clip);
            isPlaying = clip != null;
        }
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}
