/*
 * Holds the two option texts of a two-way choice event. It can turn them into one comma-separated
 * line: the numeric EventType, then option A, then option B.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventChoice2Data : BasicEventData
{
	[SerializeField] string choiceContentA = "";
	string choiceContentB = "";

	/**
	 * @param {int} _id
	 * @param {string} _choiceContentA
	 * @param {string} _choiceContentB
	 */
	public EventChoice2Data(int _id, string _choiceContentA, string _choiceContentB)
	{
		id = _id;
		choiceContentA = _choiceContentA;
		choiceContentB = _choiceContentB;
		// Fixed here so that EventManager's switch on GetEventType sends this record to its
		// two-choice handler.
		eventType = EventType.Choice2;
	}

	public string GetChoiceContentA()
	{
		return choiceContentA;
	}
	public string GetChoiceContentB()
	{
		return choiceContentB;
	}
	public void SetChoiceContentA(string _content)
	{
		choiceContentA = _content;
	}

	public void SetChoiceContentB(string _content)
	{
		choiceContentB = _content;
	}

	/**
	 * イベントを保存するための処理
	 * @override
	 */
	public override string GetAllDataAsString()
	{
		List<string> words = new List<string>();

		words.Add(((int)GetEventType()).ToString());  //1行目にEventTypeを表す数字を入れる
		words.Add(choiceContentA);              //2行目に選択肢Aのテキスト
		words.Add(choiceContentB);              //3行目に選択肢Bのテキスト

		// Example: options "Yes" and "No" give "<type number>,Yes,No".
		return String.Join(",", words);
	}
}
