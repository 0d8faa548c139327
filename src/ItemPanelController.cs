/*
 * Cycles through item objects in a panel, keeping one active and filling the title, description
 * and "n / total" texts from the parallel itemInfos array. Navigation wraps around, and the public
 * next and previous methods do nothing while the panel is inactive. Disabling this component hides
 * all items, and enabling it shows the current one again.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ItemInfo
{
    public string itemName;
    public string itemDescription;
}

public class ItemPanelController : MonoBehaviour
{
    public GameObject[] items;       
    /// <summary>
    /// These are matched to items by index.
    /// </summary>
    public ItemInfo[] itemInfos;     
    public Text titleText;
    public Text descriptionText;
    public Text numberText;
    public GameObject itemPanel; 
    private int currentIndex = 0;

    private void Start()
    {
        DeactivateAllItems();
        Navigate(0);
    }

    public void ShowNextItem()
    {
        if (!itemPanel.activeSelf) return;
        Navigate(1);
    }

    public void ShowPreviousItem()
    {
        if (!itemPanel.activeSelf) return; 
        Navigate(-1);
    }

    private void ShowItem(int index)
    {
        if (!itemPanel.activeSelf) return; 
    
        DeactivateAllItems();
        items[index].SetActive(true);

        // Text is only set when itemInfos has an entry at this index, but the item object is shown
        // either way. With 3 items and 2 infos, the third item appears while the texts keep the
        // second item's values and a warning is logged.
        if (itemInfos != null && index < itemInfos.Length)
        {
            titleText.text = itemInfos[index].itemName;
            descriptionText.text = itemInfos[index].itemDescription;
            numberText.text = (index + 1).ToString() + " / " + items.Length.ToString();
        }
        else
        {
            Debug.LogWarning("ItemInfo eksik veya atanmadı!");
        }
    }

    private void Navigate(int direction)
    {
        if (items == null || items.Length == 0)
        {
            Debug.LogWarning("No items assigned!");
            return;
        }
        // Adding items.Length keeps the result non-negative when stepping back from 0: with 5
        // items, (5 + 0 - 1) % 5 = 4.
        currentIndex = (items.Length + currentIndex + direction) % items.Length;
        ShowItem(currentIndex);
    }

    private void OnDisable()
    {
        DeactivateAllItems(); // Panel kapatılınca tüm öğeleri gizle
    }

    private void OnEnable()
    {
        Navigate(0); // Panel açıldığında sadece aktif olanı göster
    }

    private void DeactivateAllItems()
    {
        foreach (var item in items)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }
}
