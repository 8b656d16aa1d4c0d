/*
 * Base event record: an id, the EventType EventManager dispatches on, and an overridable method
 * that returns a save line.
 */
using UnityEngine;

/**
 *	イベントに使用するデータをまとめたデータ
 * @class
 */
public class BasicEventData
{
	protected int id = -1;
	protected EventType eventType;
	public EventType GetEventType()
	{
		return eventType;
	}

	/**
	 * イベントを保存するための処理
	 * @virtual
	 */
	public virtual string GetAllDataAsString()
	{
		return "";
	}
}
