/*
 * Shared base for the two- and three-button choice boxes. It holds the scene references that a
 * subclass's InitSpeakChoice fills in, and shows or hides the ChoiceBox.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SpeakChoiceManager : MonoBehaviour
{

	protected GameObject _choiceCanvas;
	protected GameObject _choicebox;
	protected string _choiceCanvasName;
	protected GameObject _buttontext1;
	protected GameObject _buttontext2;
	protected Button _button1;
	protected Button _button2;
	protected string _button1text;
	protected string _button2text;

	protected GameObject _speakTextManagerObject;
	protected SpeakTextManager _speakTextManager;

	protected GameObject _textHistoryObject;        //会話ログ
	protected TextHistory _history;                   //会話ログ
	public abstract void InitSpeakChoice();              //要素の宣言と取得

	public abstract void AfterChoiceControll();


	//Choic表示、非表示
	protected void OnOffChoicebox(bool flg)
	{
		// _choicebox stays null until InitSpeakChoice has run.
		_choicebox.SetActive(flg);
	}
}
