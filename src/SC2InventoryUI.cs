using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds one slot UI per entry in the inventory's slot list, and rebuilds all of them on every
/// inventory update.
/// </summary>
public class SC2InventoryUI : MonoBehaviour
{
    public GameObject slotPrefab; // Prefab for creating the slot UI elements
    public Transform slotParent; // Parent to hold the slots (i.e., GridLayout)
    public SCInventory2 inventory2;
    public GameObject inventoryPanel; // Inventory panel UI
    private bool isInventoryOpen2 = false; // Track if the inventory panel is open

    private void Start()
    {
        CreateInventorySlots(); // Initialize the inventory slots in the UI
        // Reads the panel's actual visibility, so the first toggle flips from the real state.
        isInventoryOpen2 = inventoryPanel.activeSelf; // Set initial state based on panel visibility
    }

    // Dynamically create slots in the UI
    private void CreateInventorySlots()
    {
        List<SCInventory2.SlotData2> slotDataList2 = inventory2.slotDataList2;

        // 🔍 KaÇ slot üretilecek? Debug ile kontrol edelim
        int generatedSlotCount = slotDataList2.Count;
        Debug.Log("Mevcut Slot Sayısı: " + generatedSlotCount);


        // Eski slotları sil
        foreach (Transform child in slotParent)
        {
            // Destroy takes effect at the end of the frame, so old slots still exist under
            // slotParent while the new ones are added.
            Destroy(child.gameObject);
        }

        foreach (SCInventory2.SlotData2 slotData2 in slotDataList2)
        {
            GameObject newSlot = Instantiate(slotPrefab, slotParent);
            SC2InventorySlot slotUI = newSlot.GetComponent<SC2InventorySlot>();

            // Empty entries go through ClearSlot2, which leaves the slot without data, so clicks
            // and count updates skip them.
            if (slotData2.item != null)
            {
                slotUI.SetSlotData2(slotData2); // Dolu slot
            }
            else
            {
                slotUI.ClearSlot2(); // Boş slot
            }
        }
    }

    // Open/Close the inventory panel
    public void ToggleInventory2()
    {
        isInventoryOpen2 = !isInventoryOpen2; // Toggle the open state
        Debug.Log("Inventory open: " + isInventoryOpen2);

        if (isInventoryOpen2)
        {
            OpenInventory2();

        }
        else
        {
            CloseInventory2();
        }
    }

    // Close the inventory UI panel
    private void CloseInventory2()
    {
        inventoryPanel.SetActive(false);
    }

    // Open the inventory UI panel
    private void OpenInventory2()
    {
        inventoryPanel.SetActive(true);
    }

    private void OnEnable()
    {
        // Rebuilds only while this object is enabled; updates raised while it is disabled are not
        // replayed.
        InventoryEventManager.OnInventoryUpdate += RefreshUI; // Refresh inventory when changed
    }

    private void OnDisable()
    {
        InventoryEventManager.OnInventoryUpdate -= RefreshUI;
    }

    private void RefreshUI()
    {
        CreateInventorySlots(); // Envanter her değiştiğinde yeniden oluştur
    }

}
