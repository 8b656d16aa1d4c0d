/*
 * Drives an item window with a 4-column by 2-row grid of eight slots. It reads names and
 * descriptions from the ItemData CSV and shows a slot's sprite once ItemManagerScript reports that
 * item obtained. It shows the name and description under the cursor, or placeholder question marks
 * for unobtained items. The cursor is moved from outside through the Receive methods. positionOfX
 * 0 means the cursor is outside the grid, and the right/left methods return whether it is still
 * inside, so the caller knows who owns the keys.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class ItemWIndowScript : MonoBehaviour, ItemWindowRecieveInterface
{
    [SerializeField]
    private ItemManagerScript itemManagerScript;// アイテムの取得状況を判定するため
    [SerializeField]
    private ExcelReadScript itemData = new ExcelReadScript();// itemの情報を読み込むため
    [SerializeField]
    private Image[] itemImage;// アイテムを表示するためのImage関係
    [SerializeField]
    private Sprite[] itemSprites;// アイテムを表示するためのImage関係
    [SerializeField]
    private Text nameText;// ポイント中のアイテム名を表示するため
    [SerializeField]
    private Text explanationText;// ポイント中のアイテム説明文を表示するため
    /// <summary>
    /// 0 means the cursor is outside the grid; 1 to 4 are columns.
    /// </summary>
    private int positionOfX; // 何列目か
    private int positionOfY = 1; // 何行目か
    private const int NUMBER_OF_ITEM_KIND = 8; // アイテムの種類の数
    private const int NUMBER_OF_COLUMN = 4; // 四列ある
    private const int NUMBER_OF_ROW = 2; // ２行ある

    // cvsファイルの中身で何番目にどんなデータが埋め込まれているかを記述したもの
    private enum CsvContent
    {
        /// <summary>
        /// These values are column indices in the CSV: ID is 0, NAME is 1, EXPLANATION is 2.
        /// </summary>
        ID,
        NAME,
        EXPLANATION,
    }


    /// <summary>
    /// id 0 falls outside 1..8, so both texts are blanked without reading itemData, which Start
    /// fills only after the first OnEnable.
    /// </summary>
    private void OnEnable()
    {
        ShowItems();
        ChangeNameAndExplanation(0);
    }

    // ウィンドウを閉じたらカーソル位置をリセットする
    private void OnDisable()
    {
        // Closing resets the cursor to outside the grid on row 1 and blanks both texts.
        positionOfX = 0;
        positionOfY = 1;
        ChangeNameAndExplanation(0);
    }

    // Start is called before the first frame update
    void Start()
    {
        //アイテムのデータをロードする
        itemData.InitExcelRead("ItemData");
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshing every frame makes items obtained while the window is open appear at once.
        // Sprites are only set here, never cleared.
        ShowItems();
    }

    // 表示するアイテムの取得状況を表示する
    private void ShowItems()
    {
        // Item IDs are 1-based, while itemImage and itemSprites are indexed from 0.
        for (int i = 1; i <= NUMBER_OF_ITEM_KIND; i++)
        {
            if (itemManagerScript.GetIdentifiedFlag(i) == true)
            {
                // アイテムが取れているならば、アイテム画像を表示する
                itemImage[i - 1].sprite = itemSprites[i - 1];
            }
        }

    }



    //指定したidの名前を表示する、存在しないものはブランク表示
    private void ShowName(int id)
    {
        // 存在しないアイテムは反応しないように
        if (1 <= id && id <= NUMBER_OF_ITEM_KIND)
        {
            // 存在するなら
            if (itemManagerScript.GetIdentifiedFlag(id) == true)
            {
                // The item ID is used directly as the CSV row index.
                nameText.text = itemData.GetDataAsString(id, (int)CsvContent.NAME);
            }
            else
            {
                nameText.text = "???";
            }
        }
        else
        {
            nameText.text = "";
        }
    }

    // 指定したIDの説明を表示する、存在しないものはブランク表示
    private void ShowExplanation(int id)
    {
        // 存在しないアイテムは反応しないように
        if (1 <= id && id <= NUMBER_OF_ITEM_KIND)
        {
            // 存在するなら
            if (itemManagerScript.GetIdentifiedFlag(id) == true)
            {
                explanationText.text = itemData.GetDataAsString(id, (int)CsvContent.EXPLANATION);
            }
            else
            {
                explanationText.text = "??????";
            }
        }
        else
        {
            explanationText.text = "";
        }
    }

    // IDから、ポイントしているカーソルの名前と説明を一気に変更する
    public void ChangeNameAndExplanation(int id)
    {
        ShowName(id);
        ShowExplanation(id);
    }

    // 名前と説明を変更する
    public void ReceiveChangeNameAndExplanation(int id)
    {
        ChangeNameAndExplanation(id);
    }

    // 負ポインターを移動させるための操作受付部分
    public bool ReceiveInputRightArrow()
    {
        // 移動させる、ただし限界まで
        if (positionOfX < NUMBER_OF_COLUMN)
        {
            // Caps at column 4, so further presses leave the cursor there, still refresh the
            // texts, and return true. From outside (0), the first press enters column 1.
            positionOfX++;
        }
        // 移動できない場合は、falseをかえす
        if(positionOfX == 0)
        {
            return false;
        }

        // 名前と説明をかえる
        ChangeTexts();
        return true;
    }
    /// <summary>
    /// Decrements without a lower check. Leaving column 1 reaches 0, resets the row to 1, and
    /// returns false without changing the texts, which tells the caller the cursor has left the
    /// grid.
    /// </summary>
    public bool ReceiveInputLeftArrow()
    {
        // positionOfXを減少させる
        positionOfX--;
        // 左にスクロールさせすぎないようにする
        if (positionOfX == 0)
        {
            // positionOfYは必ず1に始めるようにしておく
            positionOfY = 1;
            return false;
        }

        // 名前と説明をかえる
        ChangeTexts();
        return true;
    }
    /// <summary>
    /// Keeps the row within 1..2 and refreshes the texts even when the row did not change.
    /// </summary>
    public void ReceiveInputUpArrow()
    {
        if(positionOfY > 1)
        {
            positionOfY--;
        }
        
        // 名前と説明をかえる
        ChangeTexts();
    }
    public void ReceiveInputDownArrow()
    {
        // Example: after moving down to row 2 in column 3, ChangeTexts shows item (2-1)*4+3 = 7.
        if (positionOfY < NUMBER_OF_ROW)
        {
            positionOfY++;
        }

        // 名前と説明をかえる
        ChangeTexts();
    }

    // itemの名前とその説明の処理呼び出し祖手方を簡潔に
    private void ChangeTexts()
    {
        // positionOfYが1ならそのまま、２ならNUMBER_OF_COLUMNだけ数列を足す
        ChangeNameAndExplanation((positionOfY - 1) * NUMBER_OF_COLUMN + positionOfX);
    }
}
