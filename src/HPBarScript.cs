using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the player's HP onto a Slider, re-reading the status every frame.
/// </summary>
public class HPBarScript : MonoBehaviour
{
    private int maxValue; // HPの最大値
    private int nowValue; // HPの現在値
    [SerializeField]
    private Slider slider; // HPバーのスライダー
    [SerializeField]
    private StatusManager statusManager; // プレイヤーのステータスをとるため

    // Start is called before the first frame update
    void Start()
    {
        // Status values are cast to int, so fractional HP is truncated: 12.9 shows as 12.
        maxValue = (int)statusManager.GetStatus("maxhp");
        nowValue = (int)statusManager.GetStatus("nowhp");
    }

    // Update is called once per frame
    void Update()
    {
        // The max is set before the current value, so the Slider does not clamp the current HP
        // against an old, smaller max.
        SetMaxValue((int)statusManager.GetStatus("maxhp"));
        SetNowValue((int)statusManager.GetStatus("nowhp"));
    }

    // HPの最大値を設定する
    public void SetMaxValue(int value)
    {
        maxValue = value;
        slider.maxValue = maxValue;
    }

    // HPの現在地を設定する
    public void SetNowValue(int value)
    {
        nowValue = value;
        slider.value = nowValue;
    }

}
