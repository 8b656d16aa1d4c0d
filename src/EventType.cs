/// <summary>
/// Kinds of event. The number is what column 0 of an event CSV holds.
/// </summary>
public enum EventType
{
	Talk = 0,       //会話
	Choice2 = 1,    //2択の選択肢
	TimeLine = 2,   //タイムライン
	Sounds = 3,     //BGM・効果音
}
