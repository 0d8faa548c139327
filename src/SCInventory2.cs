using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Stored as an asset, so slot contents outlive scene loads, and in the editor changes made during
/// play stay in the asset.
/// </summary>
[CreateAssetMenu(fileName = "SCInventoryData", menuName = "SCInventoryData/SCInventory2")]
public class SCInventory2 : ScriptableObject
{
    /// <summary>
    /// Each slot holds at most 10 of one item.
    /// </summary>
    private const int MAX_STACK_SIZE = 10; // Stack limitini sabitle

    /// <summary>
    /// Empties every slot but keeps the number of slots. Raises no update event, so open slot UIs
    /// are not rebuilt.
    /// </summary>
    public void ResetInventory()
    {
        foreach (var slot in slotDataList2)
        {
            slot.ClearSlot();
        }
    }

    [System.Serializable]
    public class SlotData2
    {
        public Item item; // Ürün bilgisi
        public int itemCount; // Envanter slotundaki ürünün miktarı
        public Sprite itemIcon; // Item icon for UI display
        /// <summary>
        /// Set by SC2InventorySlot.SetSlotData2; stays null until a slot UI has shown this entry.
        /// </summary>
        public TextMeshProUGUI itemCountText; // Reference to the text component displaying item count

        // Slotu sıfırlama fonksiyonu
        public void ClearSlot()
        {
            item = null;
            itemCount = 0;
            itemIcon = null;
            if (itemCountText != null)
            {
                itemCountText.text = ""; // Slotteki ürün sayısını da sıfırla
            }
        }
    }

    public List<SlotData2> slotDataList2 = new List<SlotData2>();


    // Bu metod, eşyayı kullanılabilir envantere ekler
    public bool ShouldAddToUseableSCInventory2(Item item)
    {
        SlotData2 existingSlot = FindNonFullSlotWithItem(item);
        if (existingSlot != null && (MAX_STACK_SIZE - existingSlot.itemCount) > 0)
        {
            existingSlot.itemCount++;
            UpdateItemCountTextUI(existingSlot); // Update UI directly
            InventoryEventManager.TriggerInventoryUpdate(); // Envantere eşya eklendiğinde tetikle
            return true;
        }

        SlotData2 emptySlot = GetEmptySlot();
        if (emptySlot != null)
        {
            emptySlot.item = item;
            emptySlot.itemCount = 1;
            emptySlot.itemIcon = item.itemIcon;
            UpdateItemCountTextUI(emptySlot); // Update UI
            InventoryEventManager.TriggerInventoryUpdate(); // Yeni bir slot kullanıldığında tetikle
            return true;
        }

        // Check for inventory full using loop
        if (AreAllSlotsFull())
        {
            InventoryEventManager.TriggerInventoryFull(); // Envanter tam dolu diye uyarı
        }
        return false;
    }

    // Method to check if all slots are full
    private bool AreAllSlotsFull()
    {
        foreach (var slot in slotDataList2)
        {
            if (slot.item == null || slot.itemCount < MAX_STACK_SIZE)
            {
                return false;
            }
        }
        return true;
    }
    // Slotun metin bileşeni üzerinde güncellemeleri anında yap
    private void UpdateItemCountTextUI(SlotData2 slot)
    {
        if (slot.itemCountText != null)
        {
            // Same rule as the slot UI: a count of 1 shows no number.
            slot.itemCountText.text = (slot.itemCount > 1) ? slot.itemCount.ToString() : "";
        }
    }



    // Belirtilen ürünü belirtilen miktarda kullan
    public bool UseItemSC(Item item, int amount)
    {
        // Nothing is taken unless the whole amount is there.
        if (!HasEnoughItems(item, amount)) return false;
        List<SlotData2> slots = FindAllSlotsWithItem(item);
        int remainingAmount = amount;

        foreach (var slot in slots)
        {
            if (slot.itemCount >= remainingAmount)
            {
                slot.itemCount -= remainingAmount;
                if (slot.itemCount == 0) slot.ClearSlot(); // An emptied slot is cleared
                UpdateItemCountTextUI(slot); // Her slotun textini güncelle
                InventoryEventManager.TriggerInventoryUpdate(); // Envanter değiştiğinde tetikle
                return true;
            }
            else
            {
                remainingAmount -= slot.itemCount;
                // An emptied slot is cleared, so GetEmptySlot can hand it out again.
                slot.ClearSlot();
                UpdateItemCountTextUI(slot); // Boş slotun textini temizle
            }
        }
        return false; // Yeterince item yoksa
    }

    // Envanterde yeterli ürün olup olmadığını kontrol et
    public bool HasEnoughItems(Item item, int requiredAmount)
    {
        List<SlotData2> slots = FindAllSlotsWithItem(item);
        int totalAmount = 0;
        foreach (var slot in slots)
        {
            totalAmount += slot.itemCount;
            if (totalAmount >= requiredAmount)
            {
                return true;
            }
        }
        return false; // Yeterli miktar bulunamadıysa
    }

    // Envanterde mevcut boş slot varsa getir
    private SlotData2 GetEmptySlot()
    {
        foreach (var slot in slotDataList2)
        {
            if (slot.item == null)
            {
                return slot;
            }
        }
        return null;
    }

    // Dolmamış bir slotta aynı ürünü bul
    private SlotData2 FindNonFullSlotWithItem(Item item)
    {
        foreach (var slot in slotDataList2)
        {
            // Items match by itemName, not by reference, so two Item assets with the same name
            // stack together.
            if (slot.item != null && slot.item.itemName == item.itemName && slot.itemCount < MAX_STACK_SIZE)
            {
                return slot;
            }
        }
        return null;
    }

    // Envanterdeki tüm slotlardan belirli bir ürünü bul
    private List<SlotData2> FindAllSlotsWithItem(Item item)
    {
        List<SlotData2> slotsWithItem = new List<SlotData2>();
        foreach (var slot in slotDataList2)
        {
            if (slot.item != null && slot.item.itemName == item.itemName)
            {
                slotsWithItem.Add(slot);
            }
        }
        return slotsWithItem;
    }

    // Envanterde çift tıklanan eşya için özel fonksiyon
    public void OnItemDoubleClicked2(SlotData2 clickedSlot)
    {
        if (clickedSlot != null && clickedSlot.item != null)
        {
            if (clickedSlot.item.itemName == "DataGem")
            {
            }
            if (Ch40Controller.Instance != null)
            {
                Ch40Controller.Instance.OnItemClicked(clickedSlot.item);
            }
        }
    }
}
