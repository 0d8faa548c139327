/*
 * Drives the scene's death panel, tutorial panel and health bar for the player. BindToPlayer hands
 * the slider, fill image and gradient to a PlayerHealth so it draws its own bar, while
 * UpdateHealthSlider draws the bar directly. RestartGame puts the first PlayerHealth found back at
 * spawnPoint with full health, a reset animator and an emptied second inventory, then hides the
 * death panel. ReturnToMainMenu destroys the tagged player and the character selection singleton
 * before loading the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour
{
    public Transform spawnPoint;
    public GameObject deathPanel;
    public GameObject tutorialPanel;
    public Slider healthSlider;
    public Image fillImage;
    public Gradient healthColorGradient;

    public void ShowDeathPanel()
    {
        deathPanel.SetActive(true);

        if (tutorialPanel != null && tutorialPanel.activeSelf)
        {
            tutorialPanel.SetActive(false);
        }

    }

    public void BindToPlayer(PlayerHealth playerHealth)
    {

        playerHealth.healthSlider = healthSlider;
        playerHealth.fillImage = fillImage;
        playerHealth.healthColorGradient = healthColorGradient;
        playerHealth.UpdateHealthUI(); // UI başlangıç ayarı
    }

    public void UpdateHealthSlider(float current, float max)
    {
        if (healthSlider == null) return;

        healthSlider.maxValue = max;
        healthSlider.value = current;

        if (fillImage != null && healthColorGradient != null)
        {
            // The health fraction picks the colour, e.g. current 25 and max 100 evaluates the
            // gradient at 0.25, a quarter of the way from its start.
            float healthPercentage = current / max;
            fillImage.color = healthColorGradient.Evaluate(healthPercentage); // Gradient uygula
        }
    }

    public void RestartGame()
    {
        PlayerHealth player = FindObjectOfType<PlayerHealth>();
        if (player != null)
        {
            // CharacterController'u geçici olarak devre dışı bırak
            CharacterController controller = player.GetComponent<CharacterController>();
            // The controller stays off across the move, health reset and animator reset, and is
            // turned back on only after all three.
            if (controller != null)
            {
                controller.enabled = false;
            }

            // Pozisyonu sıfırla
            player.transform.position = spawnPoint.position;
            player.transform.rotation = spawnPoint.rotation;

            player.ResetHealth();

            // Animatoru sıfırla
            Animator anim = player.GetComponent<Animator>();
            if (anim != null)
            {
                // Rebind returns the animator to its default state and Update(0) applies that pose
                // at once, so the earlier pose does not carry over.
                anim.Rebind();
                anim.Update(0f);
            }




            // İşlem bitince controller'u tekrar etkinleştir
            if (controller != null)
            {
                controller.enabled = true;

            }



            // ThirdPersonController varsa onu da etkinleştir

            StarterAssets.ThirdPersonController tpc = player.GetComponent<StarterAssets.ThirdPersonController>();
            if (tpc != null)
            {
                tpc.enabled = true;
            }


            if (InventoryManager.Instance != null && InventoryManager.Instance.inventory2 != null)
            {
                InventoryManager.Instance.inventory2.ResetInventory();
            }



            // The panel is hidden only when a PlayerHealth was found; with none, the whole restart
            // is skipped.
            deathPanel.SetActive(false);
        }
    }


    public void ReturnToMainMenu()
    {

        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            Destroy(playerObj);
            Debug.Log("PLAYER PREFAB DELETED");
        }
        


        if (CharacterSelectionData.Instance != null)
        {
            Destroy(CharacterSelectionData.Instance.gameObject); // Tüm singleton verisini yok et
            // Destroy takes effect at the end of the frame, so Instance is cleared by hand to stop
            // it pointing at the object until then.
            CharacterSelectionData.Instance = null;



            Debug.Log("CHARACTER SELECTION DATA DELETED");
        }

        

        SceneManager.LoadScene("MainMenu");


    }
}
