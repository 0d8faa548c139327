/*
 * Shows one of three tab panels at a time. All three start hidden, and a button click passes a
 * name that switches the matching panel on and the other two off.
 */
using UnityEngine;

public class IntroNavBarScript : MonoBehaviour
{
    public GameObject magicPanel; // "Magic" sekmesinin içeriği
    public GameObject itemPanel; // "Items" sekmesinin içeriği
    public GameObject landsPanel; // "Lands" sekmesinin içeriği

    private void Start()
    {
        // Başlangıçta tüm sekmeleri gizleme
        magicPanel.SetActive(false);
        itemPanel.SetActive(false);
        landsPanel.SetActive(false);
    }

    // Sekmelerin Page Content'i değiştirildiğinde
    public void OnButtonClick(string panelName)
    {
        // Matching is on the exact button name strings. Any other value is logged as an error and
        // leaves the panels as they were.
        switch (panelName)
        {
            case "MagicButton":
                magicPanel.SetActive(true);
                itemPanel.SetActive(false);
                landsPanel.SetActive(false);
                break;
            case "ItemButton":
                magicPanel.SetActive(false);
                itemPanel.SetActive(true);
                landsPanel.SetActive(false);
                break;
            case "LandsButton":
                magicPanel.SetActive(false);
                itemPanel.SetActive(false);
                landsPanel.SetActive(true);
                break;
            default:
                Debug.LogError("Bilinmeyen panel ismi: " + panelName);
                break;
        }
    }
}
