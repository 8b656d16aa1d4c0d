/*
 * Turns rows of a CSV TextAsset into a queue of event records and plays them one at a time each
 * time HandlingEvent is called. SetEventData parses each row into a Talk, Choice2, TimeLine or
 * Sounds record. HandlingEvent first checks the blocking states: text still typing, a finished
 * Talk waiting for the mouse, a timeline playing, an open choice, or a sound wait. It then
 * dequeues one record, hides the previous UI through ResetEvent and dispatches to the matching
 * handler. The flags isChoosing, isWaiting and startTimeline carry blocking state between calls,
 * and the chosen option is kept for GetChoiceKind and GetChoiceContent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
	/// <summary>
	/// Filled only by SetEventData and drained in order by HandlingEvent; a record is not put back
	/// once dequeued.
	/// </summary>
	Queue<BasicEventData> eventDataQueue = new Queue<BasicEventData>();    //イベントの情報を格納する

	string choiceContent = "";          //選択肢の内容
	char choiceKind;                    //選択した選択肢の種類
	bool isChoosing = false;                    //選択肢操作中
	bool isWaiting = false;                     //進行不可（演出終了待ち）
	EventType nowEventType;             //現在処理しているイベントの種類

	[SerializeField] SpeakTextManager speakTextManager;//会話テキスト
	public SpeakChoice2 speakChoice2;//選択肢
	[SerializeField] TimelineControl timelineControl;//タイムライン
	bool startTimeline;             //タイムライングループの不具合回避用（EventTimelineDataのIsPlayedだと、ループ再生が不可能）

	[SerializeField] AudioSource audioSource;       //効果音



	/**
		@name GetEventDataQueueCount
		
	*/
	public int GetEventDataQueueCount()
	{
		return eventDataQueue.Count;
	}

	/**
		@name StartFunction
		
	*/
	void Start()
	{
	}

	/**
		@name UpdateFunction
		
	*/
	void Update()
	{
	}

	/**
	 * イベント管理
	 * マウスの左クリック以外の場合にEventを処理していく
	 */
	public bool HandlingEvent()
	{
		// Holding the left button releases a sound's wait. This runs before the blocking check, so
		// the same call can go on to dequeue the next event.
		if (Input.GetMouseButton(0) && isWaiting)
		{
			isWaiting = false;
		}
		// イベント引き金に対して処理をさせたくないとき呼び出す
		if (IsReadingEnd() == false || DoingTimeline() || isChoosing || isWaiting)
		{
			return true;
		}

		if (eventDataQueue.Count > 0)
		{
			ResetEvent();//リセット処理　

			BasicEventData eventData = eventDataQueue.Dequeue();//キューから次のイベントを取り出す

			nowEventType = eventData.GetEventType();

			// A type with no case here is dropped after ResetEvent has already hidden the previous
			// UI.
			switch (nowEventType)
			{
				case (EventType.Talk):
					HandlingTalkEvent((EventTalkData)eventData);
					break;
				case (EventType.Choice2):
					HandlingChoice2Event((EventChoice2Data)eventData);
					break;
				case (EventType.Sounds):
					HandlingSoundsEvent((EventSoundsData)eventData);
					break;
				case (EventType.TimeLine):
					HandlingTimelineEvent((EventTimeLineData)eventData);
					break;
			}
			return true;
		}
		else
		{
			ResetEvent();
			return false;
		}
	}

	/**
	 * 会話文章が完了してるかを判断して、完了してるならtrueを返す
　　　* @return {bool} 
	 */
	bool IsReadingEnd()
	{
		if (speakTextManager.IsReading)
		{
			return false;
		}

		// After a Talk line has finished typing, the next event waits until the left button is
		// held down.
		if (nowEventType == EventType.Talk &&
			!Input.GetMouseButton(0))
		{
			return false;
		}

		return true;
	}

	/**
	 * タイムラインの演出中かを判別して、演出中ならtrueを返す
	 * @return {bool}
	 */
	bool DoingTimeline()
	{
		// startTimeline is true only between HandlingTimelineEvent and the next ResetEvent, so a
		// timeline from an earlier event does not block.
		if (!timelineControl.IsDone() && startTimeline)
		{
			return true;
		}


		return false;
	}

	/**
	 * 何かしらのイベントの行動を終了させる
	 */
	void ResetEvent()
	{
		speakTextManager.EndText();
		speakChoice2.AfterChoiceControll();
		startTimeline = false;
	}

	/**
	 * 会話を処理する
	 */
	void HandlingTalkEvent(EventTalkData eventTalkData)
	{
		speakTextManager.StartText();
		speakTextManager.DrawSpeakText(eventTalkData.GetCharacterName(), eventTalkData.GetSentence());
	}

	/**
	 * 2択の選択肢を表示する
	 */
	void HandlingChoice2Event(EventChoice2Data eventChoice2Data)
	{
		isChoosing = true;
		speakChoice2.SetChoiceString(eventChoice2Data.GetChoiceContentA(), eventChoice2Data.GetChoiceContentB());
		// Each click stores 'A' or 'B' with its text and clears isChoosing, which lets
		// HandlingEvent move on.
		UnityAction onChoiceA = () => { ChoiceClickedFunc('A', eventChoice2Data.GetChoiceContentA()); };
		UnityAction onChoiceB = () => { ChoiceClickedFunc('B', eventChoice2Data.GetChoiceContentB()); };
		speakChoice2.SetButton2Event(onChoiceA, onChoiceB);
	}

	/**
	 * 効果音を処理する
	 */
	void HandlingSoundsEvent(EventSoundsData eventSoundsData)
	{
		if (eventSoundsData.GetIsWait())
		{
			isWaiting = true;
		}

		string soundPath;

		// Example: file name "door" with isBGM false loads the clip at Resources path "SE/door".
		if (eventSoundsData.GetIsBGM())
		{
			soundPath = "BGM/" + eventSoundsData.GetSoundFilePath();
		}
		else
		{
			soundPath = "SE/" + eventSoundsData.GetSoundFilePath();

		}

		audioSource.clip = Resources.Load<AudioClip>(soundPath);

		Debug.Log(audioSource.clip);
		audioSource.Play();
	}

	/**
	 * タイムラインを処理する
	 */
	void HandlingTimelineEvent(EventTimeLineData eventTimelineData)
	{
		// The played flag lives on the record, so the same record does not restart its timeline.
		// startTimeline is set only when playback actually starts here.
		if (!eventTimelineData.GetIsPlayed())
		{
			SetNewTimelineControl(eventTimelineData.GetTimeLineFilePath());
			timelineControl.PlayTimeline();

			eventTimelineData.SetIsPlayed(true);

			startTimeline = true;
		}
	}

	/**
	 * タイムラインを差し替える（スクリプトで新しいタイムラインをアタッチするとき使う）
	 */
	void SetNewTimelineControl(string path)
	{
		// Replaces the serialized reference with the TimelineControl on the scene object found by
		// this name or path, so DoingTimeline then watches the new one.
		timelineControl = GameObject.Find(path).GetComponent<TimelineControl>();
	}

	/**
	 *	選択肢を押した際使用する
	 */
	void ChoiceClickedFunc(char choiceChar, string content)
	{
		choiceKind = choiceChar;
		choiceContent = content;
		isChoosing = false;
	}

	/**
	 *	個のデータを読み込む
	 * 
	 */
	public void SetEventData(TextAsset csvAsset)
	{
		ExcelReadScript readData = new ExcelReadScript();
		readData.InitExcelRead(csvAsset);

		// Row index i becomes the record id. Rows whose type number matches no case are skipped,
		// and new records go after anything already queued.
		for (int i = 0; i < readData.GetNumberOfRow(); i++)
		{
			int eventType = readData.GetDataAsInteger(i, 0);

			switch (eventType)
			{
				case ((int)EventType.Talk):
					eventDataQueue.Enqueue(new EventTalkData(
						i,
						readData.GetDataAsString(i, 1),
						readData.GetDataAsString(i, 2)
						));
					break;
				case ((int)EventType.Choice2):
					eventDataQueue.Enqueue(new EventChoice2Data(
						i,
						readData.GetDataAsString(i, 1),
						readData.GetDataAsString(i, 2)
						));
					break;
				case ((int)EventType.TimeLine):
					eventDataQueue.Enqueue(new EventTimeLineData(
						i,
						readData.GetDataAsString(i, 1),
						readData.GetDataAsString(i, 2) == "T",
						readData.GetDataAsString(i, 3) == "T"
						));
					break;
				case ((int)EventType.Sounds):
					eventDataQueue.Enqueue(new EventSoundsData(
						i,
						readData.GetDataAsString(i, 1),
						readData.GetDataAsString(i, 2) == "T",
						readData.GetDataAsString(i, 3) == "T"
						));
					break;
				default:
					break;
			}
		}
	}
	//Getter&Setter

	/**
	 * 	選択肢の情報を取得する
	 * @return {int} 選んだ選択肢の種類
	 * 
	 */
	public int GetChoiceKind()
	{
		// The char is widened to its code, so 'A' returns 65 and 'B' 66; before any click it is
		// the default char, 0.
		return choiceKind;
	}
	public string GetChoiceContent()
	{
		return choiceContent;
	}

	/**
	 * 指定したEventTypeの空のイベントデータを作る
	 * @return {EventData} 指定したEventTypeのデータ
	 */
	BasicEventData GenerateEventData(int _id, EventType _eventType)
	{
		switch (_eventType)
		{
			case (EventType.Talk):
				return new EventTalkData(_id, "", "");
			case (EventType.Choice2):
				return new EventChoice2Data(_id, "", "");
			case (EventType.TimeLine):
				return new EventTimeLineData(_id, "", false, false);
			case (EventType.Sounds):
				return new EventSoundsData(_id, "", false, false);
			default:
				return new EventTalkData(_id, "", "");
		}
	}
}
