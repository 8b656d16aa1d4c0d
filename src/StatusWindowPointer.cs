/*
 * Moves a pointer over a grid of skill labels with W/A/S/D, placing itself offsetPositionX units
 * left of the selected label and showing that skill's description. Rows come from
 * skillRectTransform, and the column count comes from row 0's childArray. Each move wraps around
 * and keeps stepping past null entries, so the pointer lands only on existing labels. Update
 * handles keys first, then repositions the pointer and text every frame.
 */
using UnityEngine;
using TMPro;

public class StatusWindowPointer : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it. It is added to x in local space in Start and in world
    /// space in Update.
    /// </summary>
    private static int offsetPositionX = -170;//ポインターの位置を調整する


    /// <summary>
    /// Each element is one row. Null entries in childArray mark empty slots, and explainText is
    /// indexed by the same column.
    /// </summary>
    [SerializeField]
    private SkillTextChildArray[] skillRectTransform;// カーソルが指している位置

    private RectTransform thisRectTransform;// ポインターのDBを取る

    [SerializeField]
    private TextMeshProUGUI explainTextGUI;// スキルの説明欄を示す

    private int pointLocationRow;// どこを見ているか、どのスキルを見ているか、行
    private int pointLocationColumn;// どこを見ているか、どのスキルを見ているか、列

    private int rowNum;// 行の最大値
    private int columnNum;// 列の最大値


    // Start is called before the first frame update
    void Start()
    {
        thisRectTransform = this.gameObject.GetComponent<RectTransform>();
        rowNum = skillRectTransform.Length;
        // The wrap width comes from row 0 and is used for every row, so each row needs at least
        // that many childArray and explainText entries.
        columnNum = skillRectTransform[0].childArray.Length;

        // 現在位置（アクティブ化してる場所）{行、列}＝｛０、０｝ 
        pointLocationRow = 0;
        // The starting cell (0,0) is used without the null skipping, so it must hold a label.
        pointLocationColumn = 0;

        // スキルポインターの位置を暫定的に合わせておく
        thisRectTransform.localPosition = skillRectTransform[pointLocationRow].childArray[pointLocationColumn].localPosition + new Vector3(offsetPositionX, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // 上押したらの操作
        if (PushUpKey() == true)
        {
            //カーソルを押した時の挙動
            PushUpKeyEvent();
        }
        // 下押したらの操作
        if (PushDownKey() == true)
        {
            //カーソルを押した時の挙動
            PushDownKeyEvent();
        }
        // 右押したらの操作
        if (PushRightKey() == true)
        {
            //カーソルを押した時の挙動
            PushRightKeyEvent();
        }
        // 左押したらの操作
        if (PushLeftKey() == true)
        {
            //カーソルを押した時の挙動
            PushLeftKeyEvent();
        }

        // ポインターの位置をスキルの位置に合わせる
        thisRectTransform.position = skillRectTransform[pointLocationRow].childArray[pointLocationColumn].position + new Vector3(offsetPositionX, 0, 0);
        // スキルの説明文を入れる
        explainTextGUI.text = skillRectTransform[pointLocationRow].explainText[pointLocationColumn];
    }


    // カーソルを上げる命令が来たら
    private bool PushUpKey()
    {
        return Input.GetKeyDown(KeyCode.W);
    }
    // カーソルを下げる命令が来たら
    private bool PushDownKey()
    {
        return Input.GetKeyDown(KeyCode.S);
    }
    // 右が押されたら
    private bool PushRightKey()
    {
        return Input.GetKeyDown(KeyCode.D);
    }
    // 左が押されたら
    private bool PushLeftKey()
    {
        return Input.GetKeyDown(KeyCode.A);
    }

    // 上矢印を押したときの動作
    private void PushUpKeyEvent()
    {
        // 位置をあげて、オブジェクトがない時もループ、必ず移動させられるように
        do {
            // Example: with 3 rows, going up from row 0 gives -1, then +3 gives row 2. The loop
            // repeats until a non-null cell is found, so the column must hold at least one label.
            pointLocationRow--;// 位置を一つあげる
            if (pointLocationRow < 0)// 負の値に行ったら、行数を足して一番下に戻す
            {
                pointLocationRow += rowNum;
            }
        } while (skillRectTransform[pointLocationRow].childArray[pointLocationColumn] == null);
    }

    // 下矢印を押たときの動作
    private void PushDownKeyEvent()
    {
        // 位置をあげて、オブジェクトがない時もループ、必ず移動させられるように
        do
        {
            pointLocationRow++;// 位置を一つあげる
            // Example: with 3 rows, row 2 + 1 = 3 and 3 % 3 wraps to row 0.
            pointLocationRow %= rowNum;// 最大値を超えたら先頭に戻す
        } while (skillRectTransform[pointLocationRow].childArray[pointLocationColumn] == null);
    }
    // 右矢印を押たときの動作
    private void PushRightKeyEvent()
    {
        // 位置をあげて、オブジェクトがない時もループ、必ず移動させられるように
        do
        {
            pointLocationColumn++;// 位置を一つあげる
            // The modulo wraps the last column back to 0; the row must contain at least one
            // non-null label for the loop to stop.
            pointLocationColumn %= columnNum;// 最大値を超えたら先頭に戻す
        } while (skillRectTransform[pointLocationRow].childArray[pointLocationColumn] == null);
    }
    // 左矢印を押たときの動作
    private void PushLeftKeyEvent()
    {
        // 位置をあげて、オブジェクトがない時もループ、必ず移動させられるように
        do
        {
            pointLocationColumn--;// 位置を一つさげる
            if (pointLocationColumn < 0)// 負の値に行ったら、列数を足して一番右に戻す
            {
                // Example: with 4 columns, going left from column 0 gives -1, then +4 gives column
                // 3.
                pointLocationColumn += columnNum;
            }
        } while (skillRectTransform[pointLocationRow].childArray[pointLocationColumn] == null);
    }

}

// スキルの位置を記憶しておくクラス
[System.Serializable]
public class SkillTextChildArray
{
    /// <summary>
    /// Parallel to explainText: childArray[i] is placed by the pointer and explainText[i] is shown
    /// for it.
    /// </summary>
    public RectTransform[] childArray;// スキルの位置のようなもの
    public string[] explainText;// スキルの説明
}
