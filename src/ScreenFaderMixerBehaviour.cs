using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Blends the screen-fade clips' colours by their input weights onto the bound Image.
/// </summary>
public class ScreenFaderMixerBehaviour : PlayableBehaviour
{
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        Image trackBinding = playerData as Image;

        // Does nothing when no Image is bound.
        if (!trackBinding)
            return;

        Color blendedColor = Color.clear;
        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            ScriptPlayable<ScreenFaderBehaviour> inputPlayable = (ScriptPlayable<ScreenFaderBehaviour>)playable.GetInput(i);
            blendedColor += inputPlayable.GetBehaviour().color * inputWeight;
        }

        trackBinding.color = blendedColor;
    }
}
