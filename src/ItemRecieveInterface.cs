using UnityEngine.EventSystems;

/// <summary>
/// Receives the id of a picked-up item from ItemScript through ExecuteEvents.
/// </summary>
public interface ItemRecieveInterface : IEventSystemHandler
{
    // idのアイテムを得たことを受け取る
    void RecieveGetItem(int id);
}
