// Stand-in for UnityEngine.Playables and UnityEngine.Timeline: playables hold their behaviour,
// inputs and weights; a director's time runs while it plays. Timeline's own part (connecting the
// clips to a track's mixer, weighting and processing them) is left to whoever drives the graph.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }

    public class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
        internal PlayableBehaviour Copy() => (PlayableBehaviour)MemberwiseClone();
    }

    public struct FrameData { }

    internal sealed class PlayableNode
    {
        internal PlayableBehaviour behaviour;
        internal readonly List<(PlayableNode input, float weight)> inputs = new List<(PlayableNode, float)>();
    }

    public struct Playable
    {
        internal PlayableNode node;
        public static Playable Null => default;
        public int GetInputCount() => node.inputs.Count;
        public Playable GetInput(int inputIndex) => new Playable { node = node.inputs[inputIndex].input };
        public float GetInputWeight(int inputIndex) => node.inputs[inputIndex].weight;
        public void SetInputWeight(int inputIndex, float weight) => node.inputs[inputIndex] = (node.inputs[inputIndex].input, weight);
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        Playable playable;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Create(graph, new T(), inputCount);

        // The behaviour is a copy of the template, told of its creation.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            var node = new PlayableNode { behaviour = template.Copy() };
            for (int i = 0; i < inputCount; i++) node.inputs.Add((null, 0));
            var created = new ScriptPlayable<T> { playable = new Playable { node = node } };
            node.behaviour.OnPlayableCreate(created);
            return created;
        }

        public T GetBehaviour() => (T)playable.node.behaviour;
        public static implicit operator Playable(ScriptPlayable<T> p) => p.playable;
        public static explicit operator ScriptPlayable<T>(Playable p) => new ScriptPlayable<T> { playable = p };
    }

    // The director's table of scene references; the stand-in has none, so references resolve to
    // their default value.
    public interface IExposedPropertyTable { }

    public struct PlayableGraph
    {
        public static PlayableGraph Create() => new PlayableGraph();
        public IExposedPropertyTable GetResolver() => null;
        /// <summary>
        /// Ignores the source's output port and always returns true, keeping the weight already on
        /// the destination port, where Unity checks both ports and returns false when they can't be
        /// connected.
        /// </summary>
        public bool Connect(Playable source, int sourceOutputPort, Playable destination, int destinationInputPort)
        {
            destination.node.inputs[destinationInputPort] = (source.node, destination.node.inputs[destinationInputPort].weight);
            return true;
        }
    }

    public struct ExposedReference<T> where T : Object
    {
        public Object defaultValue;
        public T Resolve(IExposedPropertyTable resolver) => defaultValue as T;
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration => 0;
    }

    public class PlayableDirector : Behaviour
    {
        [NonSerialized] bool playing;
        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Resume() { playing = true; }
        public void Stop() { playing = false; time = 0; }

        // Time runs with the game's time and holds at the end.
        void Update()
        {
            if (playing) time = Math.Min(time + Time.deltaTime, duration);
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public interface IPropertyCollector { }

    public abstract class TrackAsset : PlayableAsset
    {
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
        /// <summary>
        /// Gives Playable.Null, where Unity's base TrackAsset makes a plain mixer playable with
        /// inputCount inputs.
        /// </summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Null;
        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }
    }

    // A timeline file in Resources is a .playable file holding its length, as {"length": 2.5}.
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] double length = 0;
        public override double duration => length;
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    public sealed class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }
    public sealed class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }
    public sealed class TrackBindingTypeAttribute : Attribute { public TrackBindingTypeAttribute(Type type) { } }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool isOnNavMesh { get; set; }
        public Vector3 destination { get; set; }
        /// <summary>
        /// Sets the destination and returns true even off a NavMesh, where Unity's agent logs an
        /// error and returns false unless it is placed on one.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
