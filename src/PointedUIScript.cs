using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Highlights menu text when pointed at, for ExecuteEvents from MenueControlScript.
/// </summary>
public class PointedUIScript : MonoBehaviour, TextPointedInterface
{
    private Text text;

    // Awake関数の使用
    private void Awake()
    {
        // 変数の初期化
        text = GetComponent<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    // 選択されたときの文字の変化
    public void ReceiveChangePointed()
    {
        text.color = Color.red;
        // The 75 and 60 sizes must match the layout. The unpointed style is the fixed 60 and
        // black.
        text.fontSize = 75;
        
    }
    // 選択がはずれた時の文字の変化
    public void ReceiveReleasePointed()
    {
        text.color = Color.black;
        text.fontSize = 60;
    }
}
