/*
 * Sends the bound NavMeshAgent toward the destination of each clip weighted above one half, once
 * per clip playable.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.AI;

public class NavMeshAgentControlMixerBehaviour : PlayableBehaviour
{
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        NavMeshAgent trackBinding = playerData as NavMeshAgent;

        if (!trackBinding)
            return;

        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            ScriptPlayable<NavMeshAgentControlBehaviour> inputPlayable = (ScriptPlayable<NavMeshAgentControlBehaviour>)playable.GetInput(i);
            NavMeshAgentControlBehaviour input = inputPlayable.GetBehaviour();

            // The flag is cleared only when the playable is created, so it stops a clip that stays
            // active over many frames from sending the destination again.
            if (inputWeight > 0.5f && !input.destinationSet && input.destination && trackBinding.isOnNavMesh)
            {
                trackBinding.SetDestination(input.destination.position);
                input.destinationSet = true;
            }
        }
    }
}
