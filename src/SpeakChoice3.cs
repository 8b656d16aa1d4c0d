/*
 * Three-button version of the choice box. InitSpeakChoice finds ChoiceCanvas3 and its ChoiceBox,
 * Button1 to Button3 with their text objects, the SpeakTextManager and the TextHistoryObject, and
 * must run before any other method. ChoiceControll fills the three labels and shows the box.
 * Button3Event binds one action per button. ButtonClick hides the box and types the chosen reply,
 * logging it to the history unless the noHistory variant is used.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/*
	ボタンがクリックされたとき呼び出す関数をAddlisterしていく。
*/
public class SpeakChoice3 : SpeakChoiceManager
{
	private GameObject _buttontext3;
	private Button _button3;
	private string _button3text;

	//Speak3選択肢を初期化する処理
	public override void InitSpeakChoice()
	{
		// 必要なオブジェクトを検索して取得
		_choiceCanvasName = "ChoiceCanvas3";

		// GameObject.Find only returns active objects, so ChoiceCanvas3 must be active at this
		// point. Transform.Find below also reaches inactive children, so ChoiceBox may be hidden.
		_choiceCanvas = GameObject.Find(_choiceCanvasName);

		_choicebox = _choiceCanvas.transform.Find("ChoiceBox").gameObject;
		_button1 = _choicebox.transform.Find("Button1").gameObject.GetComponent<Button>();
		_button2 = _choicebox.transform.Find("Button2").gameObject.GetComponent<Button>();
		_button3 = _choicebox.transform.Find("Button3").gameObject.GetComponent<Button>();

		_buttontext1 = _choicebox.transform.Find("Button1/Button1text").gameObject;
		_buttontext2 = _choicebox.transform.Find("Button2/Button2text").gameObject;
		_buttontext3 = _choicebox.transform.Find("Button3/Button3text").gameObject;

		_button1text = _buttontext1.GetComponent<Text>().text;                      //テキストの取得
		_button2text = _buttontext2.GetComponent<Text>().text;
		// These strings copy the label text at init time; ChoiceControll writes to the Text
		// components directly and does not update them.
		_button3text = _buttontext3.GetComponent<Text>().text;

		_speakTextManagerObject = GameObject.Find("SpeakTextManager");
		_speakTextManager = _speakTextManagerObject.GetComponent<SpeakTextManager>();

		_textHistoryObject = GameObject.Find("TextHistoryObject");
		_history = _textHistoryObject.GetComponent<TextHistory>();
	}


	/**
	@name ChoiceControll
	@catagory 選択肢
	@input where come from 
	@input how go to
	*/
	public void ChoiceControll(string _choiceA, string _choiceB, string _choiceC)
	{
		OnOffChoicebox(true);                                //Choic表示
		_buttontext1.GetComponent<Text>().text = _choiceA; //選択肢１の文字を設定
		_buttontext2.GetComponent<Text>().text = _choiceB; //選択肢２の文字を設定
		_buttontext3.GetComponent<Text>().text = _choiceC; //選択肢３の文字を設定
	}

	public override void AfterChoiceControll()
	{
		OnOffChoicebox(false);
	}



	//会話文章記録する
	/**
	@nama ButtonClick Speak three choice
	@catagory CharctorTalkeventFunction
	@input a_menu　txtData
	*/
	public void ButtonClick(string sentence, string character)
	{
		AfterChoiceControll();
		// Typewrite ignores the sentence if another one is still typing.
		_speakTextManager.Typewrite(sentence);

		_history.add_textHistory(sentence);
		_history.add_characterHistory(character);
	}
	public void ButtonClick_noHistory(string sentence)
	{
		AfterChoiceControll();
		_speakTextManager.Typewrite(sentence);
	}

	/**
	@name　Set button 3 events
	@catagory buttonEvent
	@input functionName1
	@input functionName2
	@input functionName３
	*/
	public void Button3Event(UnityAction func_1, UnityAction func_2, UnityAction func_3)
	{
		// Clearing first keeps each button to the single action passed here, even when this is
		// called again on every trigger entry.
		_button1.onClick.RemoveAllListeners();
		_button2.onClick.RemoveAllListeners();
		_button3.onClick.RemoveAllListeners();

		_button1.onClick.AddListener(func_1);
		_button2.onClick.AddListener(func_2);
		_button3.onClick.AddListener(func_3);
	}
}
