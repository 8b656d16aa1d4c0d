/*
 * Timeline clip whose playables carry a scene destination, resolved from an exposed reference when
 * the graph is built.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.AI;

[System.Serializable]
public class NavMeshAgentControlClip : PlayableAsset, ITimelineClipAsset
{
    [HideInInspector]
    public NavMeshAgentControlBehaviour template = new NavMeshAgentControlBehaviour();

    public ExposedReference<Transform> destination;

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<NavMeshAgentControlBehaviour>.Create(graph, template);
        NavMeshAgentControlBehaviour clone = playable.GetBehaviour();
        // This is resolved per graph because the asset stores only an exposed reference; a null
        // result makes the mixer skip this clip.
        clone.destination = destination.Resolve(graph.GetResolver());
        return playable;
    }
}
