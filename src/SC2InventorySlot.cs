using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows one SlotData2 entry. SlotData2 is a class, so this slot and the inventory list share the
/// same entry object.
/// </summary>
public class SC2InventorySlot : MonoBehaviour
{
    public Image itemIcon; // Item icon display
    public TextMeshProUGUI itemCountText; // Text for showing the item count
    public SCInventory2 inventory2; // Reference to the SCInventory2


    private SCInventory2.SlotData2 slotData2; // Data for this slot

    // Method to set the slot data and UI
    public void SetSlotData2(SCInventory2.SlotData2 data)
    {
        slotData2 = data;
        // Gives the data entry this slot's count text, so SCInventory2 can update the number
        // directly when counts change.
        slotData2.itemCountText = itemCountText;


        if (slotData2.item != null)
        {
            // Set the item icon and visibility
            itemIcon.sprite = slotData2.item.itemIcon;
            itemIcon.enabled = true; // Make sure the icon is visible

            // Update the item count text
            itemCountText.text = (slotData2.itemCount > 1) ? slotData2.itemCount.ToString() : "";
        }
        else
        {
            // Clear the slot
            itemIcon.sprite = null;
            itemIcon.enabled = false; // Hide the icon if no item
            itemCountText.text = ""; // Clear the count text
        }
    }

    // Method to return the slot data
    public SCInventory2.SlotData2 GetSlotData()
    {
        return slotData2;
    }

    // Method to clear the slot and reset UI
    public void ClearSlot2()
    {
        slotData2 = null;
        itemIcon.sprite = null;
        itemIcon.enabled = false; // Hide the icon
        itemCountText.text = ""; // Clear the count text as well
    }

    /// <summary>
    /// Runs on every inventory update while enabled. Any count above zero is shown here, including
    /// 1; zero clears the text.
    /// </summary>
    public void UpdateItemCountTextSC2()
    {
        Debug.Log("UpdateItemCountTextSC2 is called");
        if (itemCountText != null && slotData2 != null)
        {
            if (slotData2.itemCount > 0)
            {
                itemCountText.text = slotData2.itemCount.ToString();
            }
            else
            {
                itemCountText.text = ""; // Clear the text if the item count is zero or slot is empty
            }
        }
    }

    #region Click Handling

    // Called when the slot is clicked once
    public void OnSlotClicked2()
    {
        Debug.Log("Slot clicked!"); // Debug to check if it's triggered
        // A slot cleared with ClearSlot2 has no data, so clicks on it do nothing.
        if (slotData2 != null)
        {
            if (inventory2 != null)
            {
                inventory2.OnItemDoubleClicked2(slotData2);
            }
            else
            {
                Debug.LogWarning("Inventory reference is not set in SCInventorySlot!");
            }
        }
    }

    #endregion

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means hidden or destroyed slots get no
    /// update calls.
    /// </summary>
    private void OnEnable()
    {
        // Subscribe to the inventory update event
        InventoryEventManager.OnInventoryUpdate += UpdateItemCountTextSC2;


    }

    private void OnDisable()
    {
        // Unsubscribe from the inventory update event
        InventoryEventManager.OnInventoryUpdate -= UpdateItemCountTextSC2;
    }

}
