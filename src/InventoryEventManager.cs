/// <summary>
/// Static inventory events: raised by SCInventory2, heard by the slot UIs and the win handler.
/// </summary>
public static class InventoryEventManager
{
    public static event System.Action OnInventoryUpdate;
    public static event System.Action OnInventoryFull;

    public static void TriggerInventoryUpdate()
    {
        OnInventoryUpdate?.Invoke();
    }

    public static void TriggerInventoryFull()
    {
        OnInventoryFull?.Invoke();
    }
}
