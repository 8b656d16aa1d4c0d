using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Cinemachine;
using Typewriter;
using UnityEngine.UI;
using TMPro;


/*
メッセージによる会話手法を取れるように
会話表示と判定
メッセージを流す仕組み
*/

public class SpeakTextManager : MonoBehaviour
{
	//CanvasText関係のものマップ

	private string _textcanvasname = "TextCanvas";
	private TextMeshProUGUI uiText;   //会話を呼び出す
	private TextMeshProUGUI nameText; //人の名前呼び出す

	private GameObject _textcanvas;  //会話のキャンパス自体
	private GameObject _textbox;       //会話のキャンパス自体
	private GameObject _namebox;             //名前のボックスをまとめるキャンパス

	private TMP_Typewriter m_typewriter;

	[SerializeField] private float write_speed = 10f;                    // スピード

	public bool IsReading = false;                 //会話中にフレームを飛ばす処理をしないように

	private GameObject _textHistoryObject;        //会話ログ
	private TextHistory history;            //会話ログ

	//必要情報を得る

	/**
　	* テキストボックスと名前ボックスを格納する
　	* 表示させる既存オブジェクトから出力するとき使う。
　	*
　	*/
	void Start()
	{
		// These lookups run in Start, so NPCs calling StartText before then would touch null
		// references.
		_textcanvas = GameObject.Find(_textcanvasname);
		_textbox = _textcanvas.transform.Find("TextBox").gameObject;
		_namebox = _textcanvas.transform.Find("NameBox").gameObject;

		//コンポーネント
		uiText = _textbox.transform.Find("Text_TMP").gameObject.GetComponent<TextMeshProUGUI>();
		nameText = _namebox.transform.Find("Name_TMP").gameObject.GetComponent<TextMeshProUGUI>();
		m_typewriter = uiText.GetComponent<TMP_Typewriter>();

		//会話ログを呼び出す
		_textHistoryObject = GameObject.Find("TextHistoryObject");
		history = _textHistoryObject.GetComponent<TextHistory>();
	}

	/**
	@name StartText
	@catagory  会話ウィンドウ表示
	
	textBox表示してねってやつ
	*/
	public void StartText()
	{
		OnOffTextbox(true); //表示して
	}

	public void EndText()
	{
		OnOffTextbox(false);
	}

	/**
	@name DrawSpeakText
	管轄会話内容表示
	
	@input character
	@input speakText 会話表示
	*/
	public void DrawSpeakText(string character, string speakText) //会話の内容表示
	{
		// If a line is still typing, Typewrite ignores the new sentence, but the name and history
		// below still update.
		Typewrite(speakText);
		nameText.text = character;
		AddHistory(speakText, character);
	}

	public void DrawSpeakText_noHistory(string speakText) //会話の内容表示
	{
		Typewrite(speakText);
	}

	/**
	@name SkipSpeakText
	@catagory 会話スキップ
	*/
	public void SkipSpeakText() //テキストを飛ばして表示する
	{
		m_typewriter.Skip(true);
	}




	/**
	@nama 	OnOffTextbox
	@catagory 会話ウィンドウ表示?
	@input '会話ウィンドウひとつと' '会話文章欄'
	はいてもらいます。
	
	*/
	void OnOffTextbox(bool flg)
	{
		//必要なコンポーネントのfindsetactive
		_textbox.SetActive(flg);
		// The image and the text component are switched as well as the GameObject, so both are
		// hidden even if the box is re-enabled elsewhere.
		_textbox.GetComponent<Image>().enabled = flg;
		_namebox.SetActive(flg);
		uiText.enabled = flg;
	}
	//会話ログ
	void AddHistory(string sentence, string characterName)
	{
		history.add_textHistory(sentence); //会話を記録する
		history.add_characterHistory(characterName);
	}
	public void Typewrite(string sentence)//テキストを流す関数
	{
		// While typing, this flag blocks a new sentence; it is cleared only by the typewriter's
		// completion callback.
		if (IsReading == false)
		{
			IsReading = true;
			m_typewriter.Play(sentence, write_speed,
			() => { IsReading = false; });
		}
	}
}
