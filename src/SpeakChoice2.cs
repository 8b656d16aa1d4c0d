using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/**
	@setButton2Event
		ボタンがクリックされたとき呼び出す関数をAddlisterしていく。

	クリックイベント
		ChoiceClick
		
		
		Click
		ButtonClick(Java)
		chosedNum
		
*/

public class SpeakChoice2 : SpeakChoiceManager
{
	/// <summary>
	/// Starts at -1 to mean that nothing has been chosen yet.
	/// </summary>
	private int choicedNum = -1;

	private bool save_history = false;
	// Start is called before the first frame update
	void Start()
	{
		// InitSpeakChoice also runs again from the NPC trigger, so the references are re-fetched
		// on every approach.
		InitSpeakChoice();//要素の宣言と取得。
	}


	//Speak2選択肢を初期化する処理
	public override void InitSpeakChoice()
	{
		// 必要なオブジェクトを検索して取得
		_choiceCanvasName = "ChoiceCanvas2";

		// The canvas must be active at this call, because GameObject.Find skips inactive objects.
		_choiceCanvas = GameObject.Find(_choiceCanvasName);
		_choicebox = _choiceCanvas.transform.Find("ChoiceBox").gameObject;
		_button1 = _choicebox.transform.Find("Button1").gameObject.GetComponent<Button>();
		_button2 = _choicebox.transform.Find("Button2").gameObject.GetComponent<Button>();

		_buttontext1 = _choicebox.transform.Find("Button1/Button1text").gameObject;
		_buttontext2 = _choicebox.transform.Find("Button2/Button2text").gameObject;
		// Strings are copied here, so later changes to the label do not update these fields.
		_button1text = _buttontext1.GetComponent<Text>().text;                      //テキストの取得
		_button2text = _buttontext2.GetComponent<Text>().text;

		_speakTextManagerObject = GameObject.Find("SpeakTextManager");
		_speakTextManager = _speakTextManagerObject.GetComponent<SpeakTextManager>();

		_textHistoryObject = GameObject.Find("TextHistoryObject");
		_history = _textHistoryObject.GetComponent<TextHistory>();
	}


	/**
	 * 選択肢文章セットおよび選択肢ウィンドウ
	 * 
	 * @name SetChoiceString
	 * @catagory 選択肢
	 * @input　ChoiceA 
	 * @input　ChoiceB
	 * 
	 * this._choiceBox	Choiceウィンドウ自体呼び出す
	 * this._button1text 選択肢１を呼び出す
	 * this._button2text	選択肢２を呼び出す
	 * this._button1text選択肢タイトル1呼び出す
	 * this._button2text選択肢タイトル2呼び出す
	 */
	public void SetChoiceString(string _choiceA, string _choiceB)
	{
		// The box is shown before the labels are set, because both happen within one frame.
		OnOffChoicebox(true);                                //選択肢表示
		_buttontext1.GetComponent<Text>().text = _choiceA; //選択肢１の文字を設定
		_buttontext2.GetComponent<Text>().text = _choiceB; //選択肢２の文字を設定
	}

	/**
  * @function						選択肢入力後
  * 
  * 
  */
	public override void AfterChoiceControll()
	{
		OnOffChoicebox(false);
	}



	/**
	* @function button 1 or 2 click(文章記録する)
	* ボタンクリックの関数と会話表示
	* 
	* @catagory history
	* 
	* this._speaktextmanager (selectionbox表示)
	* historyはログ
	*/
	public void ButtonClick(string sentence, string character)
	{
		// The box is hidden first, then the chosen branch's text types out through the shared text
		// manager.
		AfterChoiceControll();
		_speakTextManager.Typewrite(sentence);

		// Text and speaker are added together so that both history lists keep the same index for
		// each entry.
		_history.add_textHistory(sentence);
		_history.add_characterHistory(character);
	}
	public void ButtonClick_noHistory(string sentence)
	{
		AfterChoiceControll();
		_speakTextManager.Typewrite(sentence);
	}

	/**
	* @function Set button
	* ボタンに設定
	* 
	* @input UnityAction
	* @catagory buttonfunction
	*/
	public void SetButton2Event(UnityAction func_1, UnityAction func_2)
	{
		// Clearing first keeps handlers from piling up across repeated trigger entries.
		_button1.onClick.RemoveAllListeners();
		_button2.onClick.RemoveAllListeners();
		_button1.onClick.AddListener(func_1);
		_button2.onClick.AddListener(func_2);
	}
}
