/*
 * Holds the color that one screen fader clip contributes to the timeline.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class ScreenFaderBehaviour : PlayableBehaviour
{
    public Color color = Color.black;
}
