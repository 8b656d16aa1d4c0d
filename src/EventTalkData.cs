/*
 * Record for one line of dialogue, holding a speaker name and a sentence. EventManager hands it to
 * SpeakTextManager, and it can be written back as a comma-separated line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventTalkData : BasicEventData
{
	[SerializeField] string sentence = "";
	string characterName = "";

	/// <summary>
	/// The name comes before the sentence here and in the saved line, matching CSV columns 1 and 2
	/// in EventManager.SetEventData.
	/// </summary>
	public EventTalkData(int _id, string _characterName, string _sentence)
	{
		id = _id;
		sentence = _sentence;
		characterName = _characterName;
		eventType = EventType.Talk;
	}

	public string GetSentence()
	{
		return sentence;
	}
	public string GetCharacterName()
	{
		return characterName;
	}
	public void SetSentence(string _sentence)
	{
		sentence = _sentence;
	}
	public void SetCharacterName(string _characterName)
	{
		characterName = _characterName;
	}

	/**
	 * イベントを保存するための処理
	 * @override
	 */
	public override string GetAllDataAsString()
	{
		List<string> words = new List<string>();

		words.Add(((int)GetEventType()).ToString());  //1行目にEventTypeを表す数字を入れる
		words.Add(characterName);                //2行目にキャラクター名
		words.Add(sentence);                    //3行目にセリフ

		return String.Join(",", words);
	}
}
