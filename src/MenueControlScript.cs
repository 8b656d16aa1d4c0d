/*
 * Controls a menu that moves a highlight between the Status and Item categories with W/S and shows
 * the matching panel from winodwObjects. A/D, and W/S while inside the item grid, go to the item
 * window through ItemWindowRecieveInterface events. The controling flag decides who owns W/S: true
 * moves between categories, false forwards them to the item window. Highlighting is done by
 * sending TextPointedInterface events to the status or item label. OpenWindow toggles this object
 * and Time.timeScale between paused and running.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenueControlScript : MonoBehaviour
{
    [SerializeField]
    private GameObject statusTextObject;// 現在位置をTextのUIで表示するため
    [SerializeField]
    private GameObject itemTextObject;
    [SerializeField]
    private GameObject itemWIndowObject; // ItemWIndowScriptの関数を実行させたいため
    /// <summary>
    /// Indexed by (int)Category, so element 0 is the Status panel and element 1 the Item panel.
    /// </summary>
    [SerializeField]
    private GameObject[] winodwObjects; // winodwObjectの有効無効化のため
    /// <summary>
    /// Must equal the number of Category members so that incrementing past the last one wraps
    /// correctly.
    /// </summary>
    private const int MENUE_CATEGORY_KIND = 2; // メニューコマンドの種類
    // メニュー画面でポイントさせたいカテゴリ名
    private enum Category
    {
        /// <summary>
        /// Status is 0 and Item is 1; these double as indices into winodwObjects.
        /// </summary>
        Status,
        Item,
    }
    //　現在どのカテゴリをポイントしているか
    private Category nowPointingCategory;
    // 現在ポイントしているゲームオブジェクトを格納
    private GameObject targetGameObject = null;
    // メニューが開いているかどうかでフラグ立て
    private bool isWorking;

    // 操作が可能か否か
    private bool controling = true;

    // menueの有効無効化
    public void OpenWindow()
    {
        // 動いていたら
        if (isWorking == true)
        {
            // Setting timeScale to 0 pauses anything driven by scaled time while the menu is
            // shown.
            Time.timeScale = 0; // 時間の進むスピードを０にする
            this.gameObject.SetActive(true);
            isWorking = false;
        }
        // 動いてなかったら
        else
        {
            // isWorking defaults to false, so the first call takes this branch: time resumes at
            // normal speed and the menu is hidden.
            Time.timeScale = 1; // 時間の進むスピードを１にする
            this.gameObject.SetActive(false);
            isWorking = true;
        }
        
    }



    // Start is called before the first frame update
    void Start()
    {
        
        // BackKeyを押したときのカーソル位置をリセットしている、処理が持続しているため
        nowPointingCategory = Category.Status; // 一番最初にポイントするものはStatus
        // Only the label highlight is set here; winodwObjects are left as they are until the first
        // category move.
        ChangePointingCategory(); // 最初のカーソル位置をセットアップ
    }

    // Update is called once per frame
    void Update()
    {
        // menueのウィンドウを動かす
        MenueWindowProcess();
    }

    // menueのウィンドウを動かしてる加工に集中して見えやすく
    private void MenueWindowProcess()
    {
        // カーソルを下してる操作があれば、
        if (PushDownArrowKey() == true)
        {
            //カーソルを下す
            PushDownArrowKeyProcess();
        }
        // カーソルを上げてる操作があれば、
        if (PushUpArrowKey() == true)
        {
            //カーソルを上げる
            PushUpArrowKeyProcess();
        }
        // カーソルを右に移動させたあれば、
        if(PushRightArrowKey() == true)
        {
            //カーソルを右に移動させる
            PushRightArrowKeyProcess();
        }
        // カーソルを左に移動させたあれば、
        if (PushLeftArrowKey() == true)
        {
            //カーソルを左に移動させる
            PushLeftArrowKeyProcess();
        }
    }
    // カーソルを下げる処理をする
    private void PushDownArrowKeyProcess()
    {
        // controling(カテゴリ移動ができる状態)の時
        if (controling == true)
        {
            // Category moves happen only while controling is true. Stepping down from Item wraps
            // to Status.
            nowPointingCategoryIncrement();// カーソルを下げる
            ChangePointingCategory();// カーソルを下げたので再設定する
        }
        // カテゴリ移動ができない場合
        else
        {
            // While controling is false, W/S matter only when Item is pointed, where they move the
            // cursor row.
            if(nowPointingCategory == Category.Item)
            {
                //itemWindowObjectにItemWindowRecieveInterfaceのReceiveInputDownArrow(下タッチキーを受け取ったときにする処理)を実行
                ExecuteEvents.Execute<ItemWindowRecieveInterface>(itemWIndowObject, null, (reciever, eventData) => reciever.ReceiveInputDownArrow());
            }
        }
    }
    // カーソルを上げる処理をする
    private void PushUpArrowKeyProcess()
    {
        // controling(カテゴリ移動ができる状態)の時
        if (controling == true)
        {
            nowPointingCategoryDecrement();// カーソルを上げる
            ChangePointingCategory();// カーソルを上げたので再設定する
        }
        // カテゴリ移動ができない場合
        else
        {
            if (nowPointingCategory == Category.Item)
            {
                //itemWindowObjectにItemWindowRecieveInterfaceのReceiveInputUpArrow(上タッチキーを受け取ったときにする処理)を実行
                ExecuteEvents.Execute<ItemWindowRecieveInterface>(itemWIndowObject, null, (reciever, eventData) => reciever.ReceiveInputUpArrow());
            }
        }
    }
    // カーソルを右に移動させていい処理をする
    private void PushRightArrowKeyProcess()
    {

        // D is forwarded whenever Item is pointed. The assignment from the return value is then
        // replaced, so after any D press on Item, controling ends up false and W/S go to the item
        // window.
        if (nowPointingCategory == Category.Item)
        {
            //itemWindowObjectにItemWindowRecieveInterfaceのReceiveInputRightArrow(右矢印キーを受け取ったときにする処理)を実行
            // trueかfalseかでカーソルルを操作できるかできないかに分けられて、戻り値が帰ってくる
            controling = !ExecuteEvents.Execute<ItemWindowRecieveInterface>(itemWIndowObject, null, (reciever, eventData) => reciever.ReceiveInputRightArrow());

            //操作して修理したら、必ずcontroling(カテゴリ移動ができる状態)はfalse
            controling = false;
        }

        
    }
    // カーソルを左に移動させていい処理をする
    private void PushLeftArrowKeyProcess()
    {
        // controling(カテゴリ移動ができる状態)でない時
        if (controling == false)
        {
            // ReceiveInputLeftArrow returns false when the cursor leaves the grid. For example,
            // from column 1, an A press gives column 0, returns false, and sets controling to
            // true, so W/S move categories again.
            if (nowPointingCategory == Category.Item)
            {
                //itemWindowObjectにItemWindowRecieveInterfaceのReceiveInputLeftArrow(左矢印キーを受け取ったときにする処理)を実行
                // trueかfalseかでカーソルルを操作できるかできないかに分けられて、戻り値が帰ってくる
                ExecuteEvents.Execute<ItemWindowRecieveInterface>(itemWIndowObject, null, (reciever, eventData) => { controling = !reciever.ReceiveInputLeftArrow(); });
            }
        }
    }


    // カーソルを下げる機能
    private void nowPointingCategoryIncrement()
    {
        // カーソルが指す先を非有効に
        winodwObjects[(int)nowPointingCategory].SetActive(false);

        // 下にさげる
        nowPointingCategory++;

        // Currentが最大値になったらStatusに戻す
        if(nowPointingCategory == (Category)MENUE_CATEGORY_KIND)
        {
            // (Category)2 is one past Item, so stepping down from Item wraps to Status.
            nowPointingCategory = Category.Status;
        }

        // カーソルが指す先を有効に
        winodwObjects[(int)nowPointingCategory].SetActive(true);
    }
    // カーソルを上げる機能
    private void nowPointingCategoryDecrement()
    {
        // カーソルが指す先を非有効に
        winodwObjects[(int)nowPointingCategory].SetActive(false);

        // 上にあげる
        nowPointingCategory--;

        // Currentが最小値になったらに戻す
        if (nowPointingCategory == (Category)(-1))
        {
            // (Category)(-1) is one before Status, so stepping up from Status wraps to Item.
            nowPointingCategory = Category.Item;
        }

        // カーソルが指す先を有効に
        winodwObjects[(int)nowPointingCategory].SetActive(true);
    }

    // ターゲットを変更したときの処理
    private void ChangePointingCategory()
    {
        // まずターゲットの色を戻す
        ReleasePointedUI(targetGameObject);
        //　ターゲットを動かす
        switch (nowPointingCategory)
        {
            case Category.Status:
                targetGameObject = statusTextObject;
                break;
            case Category.Item:
                targetGameObject = itemTextObject;
                break;
        }
        // ターゲットの色を変える
        ChangePointedUI(targetGameObject);
    }
    // ターゲットの色を変える
    private void ChangePointedUI(GameObject targetObject)
    {
        //targetObjectにTextPointedInterfaceのReceiveChangePointed(ポイントされた時に行う処理)を実行
        ExecuteEvents.Execute<TextPointedInterface>(targetObject, null, (reciever, eventData) => reciever.ReceiveChangePointed());
    }
    // ターゲットの色を戻す
    private void ReleasePointedUI(GameObject targetObject)
    {
        //targetObjectにTextPointedInterfaceのReceiveReleasePointed(ポイントされたのを解除するときに行う処理)を実行
        ExecuteEvents.Execute<TextPointedInterface>(targetObject, null, (reciever, eventData) => reciever.ReceiveReleasePointed());
    }


    // カーソルを下げてる操作か
    private bool PushDownArrowKey()
    {
        // Despite the arrow names, these checks read W, S, A and D, and GetKeyDown fires once per
        // press, not while held.
        return Input.GetKeyDown(KeyCode.S);
    }
    // カーソルを上げてる操作か
    private bool PushUpArrowKey()
    {
        return Input.GetKeyDown(KeyCode.W);
    }
    // カーソルを左に移動させてる操作か
    private bool PushLeftArrowKey()
    {
        return Input.GetKeyDown(KeyCode.A);
    }
    // カーソルを右に移動させてる操作か
    private bool PushRightArrowKey()
    {
        return Input.GetKeyDown(KeyCode.D);
    }












}
