/*
 * Holds the text, color and font size that one text-switcher clip supplies.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class TextSwitcherBehaviour : PlayableBehaviour
{
    public string text;
    public Color color = Color.white;
    public int fontSize = 14;
}
