using UnityEngine.EventSystems;

/// <summary>
/// Receives the menu's cursor keys for the item grid through ExecuteEvents.
/// </summary>
public interface ItemWindowRecieveInterface : IEventSystemHandler
{
    // カーソルがグリッド内に残るならtrue
    bool ReceiveInputRightArrow();
    bool ReceiveInputLeftArrow();
    void ReceiveInputUpArrow();
    void ReceiveInputDownArrow();
}
