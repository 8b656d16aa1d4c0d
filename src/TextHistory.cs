/*
 * Keeps the latest sentences and speaker names in two separate lists, each capped at 20 entries,
 * with the oldest dropped first. The shown callers add to both together, so equal indexes pair a
 * line with its speaker.
 */
using System.Collections.Generic;
using UnityEngine;

//シーン内のオブジェクトにアタッチして使う。
public class TextHistory : MonoBehaviour
{
	List<string> textHistory = new List<string>();
	List<string> characterHistory = new List<string>();

	public void add_textHistory(string txt) //要素追加
	{
		if (20 <= textHistory.Count) //text個数が２０以上になるとバグる
		{
			// Example: with 20 entries, adding a 21st removes index 0 and appends, leaving 20.
			textHistory.RemoveAt(0);
		}
		textHistory.Add(txt);
	}
	public string get_textHistory(int textnum) //要素取り出し
	{
		// Index 0 is the oldest kept entry.
		return textHistory[textnum];
	}
	public int num_textHistory() //要素数返す
	{
		return textHistory.Count;
	}

	public void add_characterHistory(string txt) //要素追加
	{
		if (20 <= characterHistory.Count) //text個数が２０以上になるとバグる
		{
			characterHistory.RemoveAt(0);
		}
		characterHistory.Add(txt);
	}
	public string get_characterHistory(int textnum) //要素取り出し
	{
		return characterHistory[textnum];
	}
	public int num_characterHistory() //要素数返す
	{
		return characterHistory.Count;
	}
}
