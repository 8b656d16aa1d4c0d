/*
 * Runs a branching NPC conversation read from the CSV named in csvname while the player is inside
 * this object's 2D trigger. In Update, each F key or left-click press shows the current row
 * through SpeakTextManager and advances currentLine. On a choice row it instead hides the text box
 * and shows the two- or three-button UI that Judge_Choice2 picked on trigger entry. A button
 * handler jumps currentLine to that option's target row, shows it and steps past it. Presses while
 * text is typing drive a two-press skip, and a row flagged ISFINISH makes the next press close the
 * conversation and return to row 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Cinemachine;
using Typewriter;
using UnityEngine.UI;
using TMPro;

/**
 * 会話イベントの発生するNPCのスクリプト
 * このオブジェクトからSPeakTextManager.csのメソッドを呼出て、会話が進行する
 * 
 * csvファイルのカラムの内容
 * 1行目が表のタイトルみたいに識別するだけに使う行だから注意
 * 今後内容が変わるから、追加するのは後方優先
 * 又、カラムの順番の定数も直す場合があります。
 * 
 * int ID        :カラムID
 * int SITUATION :カラムの名前
 * int CHARACTER :話者
 * int TEXT      :会話内容
 * int CHOICENUM :選択肢の数
 * int ISCHOICE  :選択肢の行かどうか
 * int CHOICEA   :選択肢Aの名前
 * int CHOICEB   :選択肢Bの名前 
 * int CHOICEC   :選択肢Cの名前
 * int ATOID     :Aを押したとき飛ぶIDのカラム
 * int BTOID     :Bを押したとき飛ぶIDのカラム
 * int CTOID     :Cを押したとき飛ぶIDのカラム
 * int ISFINISH  :会話の終わりの行かどうか
 */

public class speakableNPCController : MonoBehaviour
{
    /// <summary>
    /// Zero-based column indexes, passed together with a row number to the textData getters; row 0
    /// is the header row.
    /// </summary>
    private const int ID = 0;
    private const int SITUATION = 1;
    private const int CHARACTER = 2;
    private const int TEXT = 3;
    private const int CHOICENUM = 4;
    private const int ISCHOICE = 5;
    private const int CHOICEA = 6;
    private const int CHOICEB = 7;
    private const int CHOICEC = 8;
    private const int ATOID = 9;
    private const int BTOID = 10;
    private const int CTOID = 11;
    private const int ISFINISH = 12;

    /// <summary>
    /// Loaded once in Awake from csvname; every later read goes through its row/column getters.
    /// </summary>
    ExcelReadScript textData = new ExcelReadScript();

    [SerializeField] private string csvname;
    [SerializeField] private float write_speed = 10f;

    // 必要なオブジェクトやファイルを取得
    GameObject _speakTextManagerObject;
    GameObject _speakChoice2Object;
    GameObject _speakChoice3Object;

    SpeakTextManager _speakTextManager; //会話全体のマネージャー
    SpeakChoice2 _speakChoice2;         //選択肢制御
    SpeakChoice3 _speakChoice3;         //選択肢制御

    private Typewriter.TMP_Typewriter m_typewriter;


    int currentLine = 1;                //初期位置はCSVの2行目から
    bool IsReading = false;                 //会話中にフレームを飛ばす処理をしないように

    bool flg_choice_number2 = true;      //選択肢2つならtrue,3つならfalseです
    bool flg_skip = false;              //スキップするか会話進めるか判断する変数一度押すと、再度押すとスキップ
    bool flg_speakable = false; //会話可能のフラグ

    bool flg_choices = false; //選択肢を入力中かどうかのフラグ
    /// <summary>
    /// Set when the row just shown is flagged ISFINISH; the next press then ends the conversation
    /// instead of reading on.
    /// </summary>
    bool flg_textend = false;

    [SerializeField] bool save_history = true; //歴史を保存するか。


    /**
     * Start()の前に実行されます
     * 会話イベントを使用するうえで必要な前準備をします。
     * そうしないとバグります。
     */
    void Awake()
    {
        //オブジェクトを検索し、要素を取得 
        InitSpeakableNPCController();
    }

    /**
     * Update()フレームごとの使取れる
     */
    void Update()
    {
        // NPCに近づいた + 会話中ではない　ときに会話を始める
        if (flg_speakable)
        {
            // Rows are handled only when no text is typing, so a press during typing goes to the
            // skip block below instead.
            if (flg_choices == false && _speakTextManager.IsReading == false)
            {
                flg_skip = false;
                // Both inputs fire only on the frame of the press, so holding a key does not
                // advance several rows.
                if (Input.GetKeyDown(KeyCode.F) || Input.GetMouseButtonDown(0))
                {
                    /**
                     * そのセンテンスの終わりなら終了させる
                     */
                    if (flg_textend)
                    {
                        // If text is still typing, EndText does nothing and flg_textend stays set,
                        // so a later press tries again.
                        EndText();
                    }
                    else
                    {
                        // This is checked on the row this press shows, before TextUpdate
                        // advances currentLine.
                        if (textData.GetDataAsBoolean(currentLine, ISFINISH))
                        {
                            flg_textend = true;
                        }
                        /**
                        * 選択肢?
                        * 次へ処理を込む
                        * doed選択肢を二つか三つに分ける
                        */
                        if (textData.GetDataAsBoolean(currentLine, ISCHOICE))
                        {
                            // On a choice row currentLine stays on this row, because the button
                            // handlers read this row's target columns.
                            if (flg_choice_number2)
                            {
                                // Hides the text box while the buttons are shown; each button
                                // handler reopens it with StartText.
                                _speakTextManager.EndText();
                                _speakChoice2.SetChoiceString( //ピックアップで選択肢を表示
                                                               textData.GetDataAsString(currentLine, CHOICEA),
                                                               textData.GetDataAsString(currentLine, CHOICEB));
                            }
                            else
                            {
                                _speakTextManager.EndText();
                                _speakChoice3.ChoiceControll( //ピックアップで選択肢を表示
                                                              textData.GetDataAsString(currentLine, CHOICEA),
                                                              textData.GetDataAsString(currentLine, CHOICEB),
                                                              textData.GetDataAsString(currentLine, CHOICEC));
                            }
                        }
                        else
                        { //通常の文章
                            string sentence = textData.GetDataAsString(currentLine, TEXT);
                            string character = textData.GetDataAsString(currentLine, CHARACTER);
                            // Only the first row opens the text box; later rows rely on it still
                            // being shown.
                            if (currentLine == 1)
                            {
                                _speakTextManager.StartText();
                            }
                            TextUpdate(sentence, character);
                        }
                    }
                }
            }
        }
        else
        {
            // Runs every frame the player is outside the trigger, so re-entering starts from the
            // first row.
            currentLine = 1; // 会話位置を初期位置に戻す
        }



        //会話中にジャンプ!?スキップする
        if (flg_speakable && _speakTextManager.IsReading)
        {
            // When a press starts a new line through TextUpdate, it also reaches this block in the
            // same frame, because Typewrite sets IsReading at once. flg_skip therefore becomes
            // true, and the next press during typing skips.
            if (Input.GetKeyDown(KeyCode.F) || Input.GetMouseButtonDown(0))
            {
                if (flg_skip)
                {

                    Debug.Log("Skip");
                    // This is the second press: the typewriter jumps to the full text and flg_skip
                    // clears.
                    _speakTextManager.SkipSpeakText();
                    flg_skip = false;
                }
                else
                {
                    flg_skip = true;
                }

                Debug.Log("Skip処理をしようとしました");
            }
        }
    }

    /**
     * InitSpeakableNPCConroller
     * syncSpeakableNPCController.csの要素を初期化と取得
     */
    void InitSpeakableNPCController()
    {
        // 必要なオブジェクトを検索して取得
        _speakTextManagerObject = GameObject.Find("SpeakTextManager");
        _speakChoice2Object = GameObject.Find("ChoiceCanvas2");
        _speakChoice3Object = GameObject.Find("ChoiceCanvas3");

        _speakTextManager = _speakTextManagerObject.GetComponent<SpeakTextManager>();
        _speakChoice2 = _speakChoice2Object.GetComponent<SpeakChoice2>();
        _speakChoice3 = _speakChoice3Object.GetComponent<SpeakChoice3>();
        // csvname must be set in the inspector before Awake runs.
        textData.InitExcelRead(csvname);
    }

    /**
     * display=falseで会話を終了する
     * 基本的にこれで会話は終了する
     */
    void EndText()
    {
        if (_speakTextManager.IsReading == false)
        {
            currentLine = 1;        //会話の開始行に戻す
            flg_textend = false; //終了終了
            _speakTextManager.EndText();
            /**
             * Debug
             */
            Debug.Log("会話終了");
        }
    }


    /**
         * 共通の会話表示処理をまとめたもの
         * 会話ウィンドウ表示
         */
    void TextUpdate(string sentence, string character)
    {
        // Example: a press on row 3 (not a choice) draws row 3 and leaves currentLine at 4 for the
        // next press.
        if (textData.GetDataAsBoolean(currentLine, ISCHOICE) == false)
        {
            if (save_history)
            {
                _speakTextManager.DrawSpeakText(character, sentence);
            }
            else
            {
                _speakTextManager.DrawSpeakText_noHistory(sentence);
            }
        }
        currentLine++; //処理を次の行に行うように
    }

    /**
     * 他のオブジェクトに触れた際の処理
     * 
     * @input other 移動してきたオブジェクトのcollider
     */
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {

            flg_speakable = true;
            // The choice count is read once, from row 1, and decides which choice UI every choice
            // row of this CSV uses.
            flg_choice_number2 = Judge_Choice2(); //触れた際にどっちのcsvか。
            if (flg_choice_number2)
            {
                // 必要なオブジェクトを検索して取得
                _speakChoice2.InitSpeakChoice();
                // SetButton2Event removes older listeners first, so entering the trigger again
                // does not stack handlers.
                _speakChoice2.SetButton2Event(Button1Click, Button2Click);
            }
            else
            {
                // 必要なオブジェクトを検索して取得
                _speakChoice3.InitSpeakChoice();
                _speakChoice3.Button3Event(Button1Click, Button2Click, Button3Click);
            }
        }
    }

    /**
     * 会話可能オブジェクトから出た際の処理
     * @input other  移動してきたオブジェクトのcollider
     * 
     * 
     */
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Only clears the flag; Update then resets currentLine on each later frame.
            flg_speakable = false;
        }
    }


    //ボタン1が押されたときに呼び出す関数

    // Button1(ボタンの名前 function1ボタンのイベント) ボタン1が押されたときのplay 何個か良し！！

    /**
        * @function 選択肢ボタン1が押されたら呼び出す。
        * 
        * table　ButtonEvent
        * この辺似非テーブル
        * this.currentLineの更新
        * this.currentLineを更新
        * this.flg_textendの更新
        * この辺の処理が似非最後
        */

    void Button1Click()
    {
        // Example: on choice row 5 whose ATOID column holds 8, row 8's text is shown, and
        // currentLine ends at 9 for the next press.
        currentLine = textData.GetDataAsInteger(currentLine, ATOID); //CSVの飛び先を参照して、次の飛ぶ行数をセットする
        string sentence = textData.GetDataAsString(currentLine, TEXT);
        string character = textData.GetDataAsString(currentLine, CHARACTER);
        _speakTextManager.StartText();
        // スピードスキップ 
        // 選択肢会話
        if (flg_choice_number2)
        {
            if (save_history)
            {
                // ButtonClick also hides the choice box before typing the sentence.
                _speakChoice2.ButtonClick(sentence, character);
            }
            else
            {
                _speakChoice2.ButtonClick_noHistory(sentence);
            }
        }
        else
        {
            if (save_history)
            {
                _speakChoice3.ButtonClick(sentence, character);
            }
            else
            {
                _speakChoice3.ButtonClick_noHistory(sentence);
            }
        }
        // スピードスキップ関数
        // ボタンを押したらスピードスキップするの
        flg_skip = true;


        // Checked on the target row, so an option can lead straight to the end of the
        // conversation.
        if (textData.GetDataAsBoolean(currentLine, ISFINISH))
        {
            flg_textend = true;
        }
        currentLine++; //次の押下で飛び先の次の行へ
    }




    // Button2(ボタンの名前 function2ボタンのイベント)  ボタン2が押されたときのplay 何個か良し！！
    void Button2Click()
    {
        // Same flow as Button1Click, but it reads the BTOID column of the choice row.
        currentLine = textData.GetDataAsInteger(currentLine, BTOID); //CSVの飛び先を参照して、次の飛ぶ行数をセットする
        string sentence = textData.GetDataAsString(currentLine, TEXT);
        string character = textData.GetDataAsString(currentLine, CHARACTER);
        _speakTextManager.StartText();
        // スピードスキップ 
        // 選択肢会話
        if (flg_choice_number2)
        {
            if (save_history)
            {
                _speakChoice2.ButtonClick(sentence, character);
            }
            else
            {
                _speakChoice2.ButtonClick_noHistory(sentence);
            }
        }
        else
        {
            if (save_history)
            {
                _speakChoice3.ButtonClick(sentence, character);
            }
            else
            {
                _speakChoice3.ButtonClick_noHistory(sentence);
            }
        }

        // スピードスキップ関数
        // ボタンを押したらスピードスキップするの
        flg_skip = true;

        if (textData.GetDataAsBoolean(currentLine, ISFINISH))
        {
            flg_textend = true;
        }
        currentLine++; //次の押下で飛び先の次の行へ
    }


    void Button3Click()
    {
        // Bound only to the three-choice UI, so it always calls SpeakChoice3 and uses the CTOID
        // column.
        currentLine = textData.GetDataAsInteger(currentLine, CTOID); //CSVの飛び先を参照して、次の飛ぶ行数をセットする
        string sentence = textData.GetDataAsString(currentLine, TEXT);
        string character = textData.GetDataAsString(currentLine, CHARACTER);
        _speakTextManager.StartText();
        // スピードスキップ 
        // 選択肢会話
        if (save_history)
        {
            _speakChoice3.ButtonClick(sentence, character);
        }
        else
        {
            _speakChoice3.ButtonClick_noHistory(sentence);
        }


        // スピードスキップ関数
        // ボタンを押したらスピードスキップするの
        flg_skip = true;
        if (textData.GetDataAsBoolean(currentLine, ISFINISH))
        {
            flg_textend = true;
        }
        currentLine++; //次の押下で飛び先の次の行へ
    }


    /**
         * 2択と3択の選択肢は処理を変える必要があります
         */

    bool Judge_Choice2()
    {
        Debug.Log(textData.GetDataAsInteger(1, CHOICENUM));
        // Exactly 2 selects the two-button UI; any other value selects three.
        if (textData.GetDataAsInteger(1, CHOICENUM) == 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetNPCMessage()
    {

    }
}
