/*
 * Tracks the player's health between 0 and maxHealth and mirrors it onto an optional slider whose
 * fill colour comes from a gradient. When damage brings health to zero, OnPlayerDeath is raised
 * once. After death, damage and healing are ignored until ResetHealth restores full health and
 * re-enables the CharacterController. In the scene named GamePlayFirstScene, a copy with no slider
 * assigned finds the GameUIManager after the first frame, binds itself to it and resets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    [Header("Health Settings")]
    public float maxHealth = 100f;
    public float currentHealth;

    [Header("UI")]
    public Slider healthSlider;
    public Gradient healthColorGradient;
    public Image fillImage;

    private bool isDead = false;
    public event System.Action OnPlayerDeath;


    private void Awake()
    {
        currentHealth = maxHealth;
        UpdateHealthUI();
    }

    private IEnumerator Start()
    {
        // UIManager'in Awake'ini ve BindToPlayer'ı tamamlamasını bekle
        yield return new WaitForEndOfFrame();

        // Only copies with no slider set in the inspector take this path, and only in
        // GamePlayFirstScene; elsewhere health stays as Awake set it.
        if (healthSlider == null)
        {
            if (SceneManager.GetActiveScene().name == "GamePlayFirstScene")
            {
                GameUIManager uiManager = FindObjectOfType<GameUIManager>();
                if (uiManager != null)
                {
                    // A PlayerDeathHandler on this object opens the panel itself, 2.5 seconds
                    // after death.
                    if (GetComponent<PlayerDeathHandler>() == null) OnPlayerDeath += uiManager.ShowDeathPanel;
                    uiManager.BindToPlayer(this); // Slider hazırsa burası artık sorunsuz çalışır
                }

                // ResetHealth runs whether or not a GameUIManager was found.
                ResetHealth();
            }
        }
    }


    public void TakeDamage(float amount)
    {
        Debug.Log("TakeDamage fonksiyonu çalıştı!");

        // The check comes after the log, so calls on a dead player still log but change nothing.
        if (isDead) return;

        currentHealth -= amount;
        // Clamping keeps health in range. At 30 health a hit of 50 gives -20, which is clamped to
        // 0 and triggers Die. A negative amount acts as healing up to maxHealth.
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);

        Debug.Log($"Hasar alındı: {amount} | Yeni can: {currentHealth}");

        UpdateHealthUI();
        // Die sets isDead, so later hits return early and the event fires once per life.
        if (currentHealth <= 0f) Die();
    }


    public void Heal(float amount)
    {
        if (isDead) return;

        currentHealth += amount;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
        UpdateHealthUI();
    }

    public void UpdateHealthUI()
    {
        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;

            if (fillImage != null && healthColorGradient != null)
            {
                // The gradient is sampled at the health fraction, so 25 of 100 evaluates at 0.25.
                fillImage.color = healthColorGradient.Evaluate(currentHealth / maxHealth);
            }
        }
    }

    private void Die()
    {
        isDead = true;

        Debug.Log($"{gameObject.name} öldü."); // Burada karakter adı görünür
        OnPlayerDeath?.Invoke(); // <-- burada tetikleniyor


    }

    /// <summary>
    /// Clearing the dead flag lets TakeDamage and Heal act again.
    /// </summary>
    public void ResetHealth()
    {
        isDead = false;
        currentHealth = maxHealth;
        UpdateHealthUI();

        CharacterController controller = GetComponent<CharacterController>();
        controller.enabled = true;
    }

    public bool IsDead => isDead;


}
