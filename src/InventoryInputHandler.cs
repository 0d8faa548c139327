using UnityEngine;

public class InventoryInputHandler : MonoBehaviour
{
    public SC2InventoryUI inventoryUI;

    public GameObject winPanel; // Oyun kazanıldığında gösterilecek panel
    public AudioClip winSound; // Kazanma sesi
    public AudioSource audioSource; // Ses oynatmak için AudioSource referansı
    public bool youWin;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            inventoryUI.ToggleInventory2();
            Debug.Log("InventoryInputHandler update ı tıklandı");
        }
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // calling this handler after it is disabled or destroyed.
        InventoryEventManager.OnInventoryFull += ShowWinPanel;
    }

    private void OnDisable()
    {
        InventoryEventManager.OnInventoryFull -= ShowWinPanel;
    }

    public void ShowWinPanel()
    {
        // Without a winPanel the whole win response is skipped, including the sound and setting
        // youWin.
        if (winPanel != null)
        {
            winPanel.SetActive(true); // Paneli aç

            // Kazanma sesini çal
            if (audioSource != null && winSound != null)
            {
                audioSource.PlayOneShot(winSound);
            }
            youWin = true;

            Debug.Log("You Win!");
        }
    }
    public void OnCharacterWin()
    {
        // Setting timeScale to 0 freezes everything that uses scaled time. ResumeGame must set it
        // back to 1.
        Time.timeScale = 0f; // Oyunu duraklat
        ShowWinPanel();      // Panelin aktif olmasını sağla

    }
    public void ResumeGame()
    {
        Time.timeScale = 1f; // Oyunu devam ettir
        winPanel.SetActive(false); // Panelini kapat
    }
}
