/*
 * Record for a sound event: a file name under the Resources BGM or SE folder, whether it is
 * background music, and whether EventManager should block further events until the left button is
 * held. It can be written out as one comma-separated line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventSoundsData : BasicEventData
{
	[SerializeField] string soundFilePath = "";     //ファイル名を入れる
	bool isBGM;             //SEならfalse、BGMならtrue
	bool isWait;            //演出終了まで操作不可にする

	/**
	 * @param {int} _id
	 * @param {string} _soundFilePath
	 * @param {bool} _isBGM
	 * @param {bool} _isWait
	 */
	public EventSoundsData(int _id, string _soundFilePath, bool _isBGM, bool _isWait)
	{
		id = _id;
		soundFilePath = _soundFilePath;
		isBGM = _isBGM;
		isWait = _isWait;
		eventType = EventType.Sounds;
	}

	public string GetSoundFilePath()
	{
		return soundFilePath;
	}
	public void SetSoundFilePath(string filePath)
	{
		soundFilePath = filePath;
	}

	public bool GetIsBGM()
	{
		return isBGM;
	}
	public void SetIsBGM(bool _isBGM)
	{
		isBGM = _isBGM;
	}

	public bool GetIsWait()
	{
		return isWait;
	}
	public void SetIsWait(bool _isWait)
	{
		isWait = _isWait;
	}

	/**
	 * イベントを保存するための処理
	 * @override
	 */
	public override string GetAllDataAsString()
	{
		List<string> words = new List<string>();

		words.Add(((int)GetEventType()).ToString()); //1行目にEventTypeを表す数字を入れる
		words.Add(soundFilePath);
		// Flags are written as "T" or "F" in the same column order that EventManager.SetEventData
		// reads them back: path, isBGM, isWait.
		words.Add(isBGM ? "T" : "F");
		words.Add(isWait ? "T" : "F");

		return String.Join(",", words);
	}
}
