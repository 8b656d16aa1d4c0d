using UnityEngine.EventSystems;

/// <summary>
/// Receives being pointed at, and released, by the menu cursor through ExecuteEvents.
/// </summary>
public interface TextPointedInterface : IEventSystemHandler
{
    void ReceiveChangePointed();
    void ReceiveReleasePointed();
}
