using UnityEngine;

/// <summary>
/// Scene entry point to the inventory asset: pickups, the UI manager and the hero reach the
/// inventory through Instance.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;

    public SCInventory2 inventory2; // Envanter verisi (asset)

    void Awake()
    {
        Instance = this;
    }

    // Eşyayı envantere ekler; eklenemezse false döner
    public bool AddItemToInventory(Item item)
    {
        return inventory2.ShouldAddToUseableSCInventory2(item);
    }
}
