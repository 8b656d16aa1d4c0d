/*
 * Record for a timeline event: the scene object path of a TimelineControl, wait and loop flags,
 * and a played flag. EventManager sets the played flag after starting playback, so it never starts
 * the same record twice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventTimeLineData : BasicEventData
{
	[SerializeField] string timeLineFilePath = "";
	bool isWait;           //イベントの処理中に操作を不可にする
	bool isLoop;           //ループ再生するかどうか
	/// <summary>
	/// Not a constructor parameter and not written by GetAllDataAsString, so it starts false, and a
	/// record rebuilt from a saved line counts as unplayed.
	/// </summary>
	bool isPlayed;         //前に再生したかどうか

	/**
	 * @param {int} _id
	 * @param {string} _timeLineFilePath
	 * @param {bool} _isWait
	 * @param {bool} _isLoop
	 */
	public EventTimeLineData(int _id, string _timeLineFilePath, bool _isWait, bool _isLoop)
	{
		id = _id;
		timeLineFilePath = _timeLineFilePath;
		isWait = _isWait;
		isLoop = _isLoop;
		eventType = EventType.TimeLine;
	}

	public string GetTimeLineFilePath()
	{
		return timeLineFilePath;
	}
	public void SetTimeLineFilePath(string filePath)
	{
		timeLineFilePath = filePath;
	}

	public bool GetIsWait()
	{
		return isWait;
	}
	public void SetIsWait(bool _isWait)
	{
		isWait = _isWait;
	}

	public bool GetIsLoop()
	{
		return isLoop;
	}
	public void SetIsLoop(bool _isLoop)
	{
		isLoop = _isLoop;
	}

	public bool GetIsPlayed()
	{
		return isPlayed;
	}
	public void SetIsPlayed(bool _isPlayed)
	{
		isPlayed = _isPlayed;
	}

	/**
	 * イベントを保存するための処理
	 * @override
	 */
	public override string GetAllDataAsString()
	{
		List<string> words = new List<string>();

		words.Add(((int)GetEventType()).ToString()); //1行目にEventTypeを表す数字を入れる
		words.Add(timeLineFilePath);
		// Written in the same column order that EventManager.SetEventData reads back: path,
		// isWait, isLoop.
		words.Add(isWait ? "T" : "F");
		words.Add(isLoop ? "T" : "F");

		return String.Join(",", words);
	}
}
