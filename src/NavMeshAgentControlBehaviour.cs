/*
 * Per-clip data for steering a NavMeshAgent: the target transform, and a flag recording whether
 * that destination has already been sent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;

[Serializable]
public class NavMeshAgentControlBehaviour : PlayableBehaviour
{
    public Transform destination;
    public bool destinationSet = false;

    public override void OnPlayableCreate(Playable playable)
    {
        destinationSet = false;
    }

}
