/*
 * When a Player-tagged collider enters its trigger, hands its Item to the inventory singleton and
 * hides itself only if that add succeeds.
 */
using UnityEngine;

[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class ItemPickup : MonoBehaviour
{
    public Item Item;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PickedAddToInventory();
        }
    }

    public void PickedAddToInventory()
    {
        if (InventoryManager.Instance.AddItemToInventory(Item))
        {
            gameObject.SetActive(false);
        }
    }


    private string GetDebuggerDisplay()
    {
        return ToString();
    }
}
