/*
 * Holds the light values that a timeline clip keeps as its template for each playable it creates.
 */
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class LightControlBehaviour : PlayableBehaviour
{
    //ライトのプロパティ
    public Color color = Color.white;
    public float intensity = 1F;
    public float bounceIntensity = 1F;
    public float range = 10F;
}
