/*
 * Each frame, sums every input clip's colour, intensity, bounce intensity and range, each scaled
 * by that input's weight, and writes the totals onto the bound Light.
 */
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Blends the light-control clips by their input weights onto the bound Light.
/// </summary>
public class LightControlMixerBehaviour : PlayableBehaviour
{
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        Light trackBinding = playerData as Light;

        // Does nothing when no Light is bound.
        if (!trackBinding)
            return;

        // The totals start from zero, so weights summing below 1 dim the light. For example, one
        // clip at weight 0.25 with intensity 4 gives 1, and two clips at 0.5 each with intensities
        // 2 and 4 give 3.
        Color blendedColor = Color.clear;
        float blendedIntensity = 0f;
        float blendedBounceIntensity = 0f;
        float blendedRange = 0f;
        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            ScriptPlayable<LightControlBehaviour> inputPlayable = (ScriptPlayable<LightControlBehaviour>)playable.GetInput(i);
            LightControlBehaviour input = inputPlayable.GetBehaviour();

            blendedColor += input.color * inputWeight;
            blendedIntensity += input.intensity * inputWeight;
            blendedBounceIntensity += input.bounceIntensity * inputWeight;
            blendedRange += input.range * inputWeight;
        }

        trackBinding.color = blendedColor;
        trackBinding.intensity = blendedIntensity;
        trackBinding.bounceIntensity = blendedBounceIntensity;
        trackBinding.range = blendedRange;
    }
}
