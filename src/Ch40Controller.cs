/*
 * Drives the player character: health and defense, experience and levels, weapon animator layers,
 * sword input, death and respawn, and the effects of inventory items. Health changes flow through
 * currentHealth and maxHealth into UpdateHealthUI. GainExperience feeds UpdateExpUI and LevelUp,
 * and LevelUp in turn calls UpdatePlayerAttributes. UseInventoryItem picks a handler by item name.
 * Update polls input only while playerDead is false, and DieChar and RespawnCharacter toggle that
 * flag along with physics and the respawn canvas.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using StarterAssets;
using UnityEngine.EventSystems;
using UnityEngine.AI;

public class Ch40Controller : MonoBehaviour
{

    public float maxHealth = 1000f; // Maksimum can
    public float currentHealth = 1000f; // Ba�lang��ta mevcut can
    public Slider healthSlider; // Slider kontrol� i�in referans
    public TextMeshProUGUI healthText; // Text kontrol� i�in referans


    private Animator animator;
    public Transform playerGoat;
    public bool playerDead = false;

    /// <summary>
    /// The requirement grows by expIncreasePerLevel on each level gained: 100, then 150, then 200
    /// with the defaults.
    /// </summary>
    public int maxLevel = 10;
    public int expToNextLevel = 100; // Bir sonraki seviye i�in gereken deneyim puan�
    public int expIncreasePerLevel = 50; // Seviye ba��na art�� miktar�

    [SerializeField] private GameObject levelUpEffectPrefab; // Level up efekt prefab�
    public int currentLevel;

    public int currentExp;
    public Slider expSlider;
    public TextMeshProUGUI levelText;

    private AudioSource audioSource; // Ses AudioSource�
    public AudioClip levelUpSound; // Level-up ses klibi

    public GameObject greenPotUseEffect; // Effect to show when using Green Pot
    public AudioClip greenPotSound; // Green Pot sound effect


    /// <summary>
    /// This is subtracted from each hit in TakeDamageCharacter, and UpdateDefenseEffect picks a
    /// sprite color from it.
    /// </summary>
    [SerializeField] public float defense = 7f; // Karakterin savunması

    [SerializeField] public GameObject swordHolder; // S2_2_Gun sword holder
    [SerializeField] public GameObject asaHolder; // S2_2_Gun ash holder

    [SerializeField] private AudioClip swordAttackSound; // Kılıç saldırısı sesi

    public bool isPerformingSwordAttack = false;

    public GameObject crouchEffectPrefab; // S�n�f de�i�keni

    [SerializeField] private TextMeshProUGUI speedText; // H�z bilgisi 
    [SerializeField] private TextMeshProUGUI healthTextPanel;
    [SerializeField] private TextMeshProUGUI swordAttackSpeedText; // Kılıç saldırı hızı bilgisi

    [SerializeField] private TextMeshProUGUI intelligenceText; // Zeka bilgisi

    [SerializeField] private TextMeshProUGUI defansText; // Defans bilgisi
    public InventoryManager inventoryManager;

    [SerializeField] private TextMeshProUGUI rockAbilityText; // Fırlatma yeteneği bilgisi


    public float isSwordAttackSpeed = 1.0f;

    /// <summary>
    /// These three flags are pushed every frame into animator bools, holder visibility and layer
    /// weights by HandleWeaponSwitching.
    /// </summary>
    public bool holdingSword1 = false;
    bool holdingAsa1 = false; 
    bool handEmpty1 = true; 

    public float fallingThreshold = 15f; // D��me e�ik de�eri

    public bool usedDavutRing = false;

    public float pushRadius = 5f; // �teme yar��ap�
    public float pushForce = 10f; // �tme kuvveti
    public GameObject darknessEffectPrefab; // Karanl�k efekt prefab�
    public float darknessEffectDuration = 30f; // Karanl�k efektinin s�resi
    public Vector3 teleportOffset = new Vector3(3f, 0f, 0f); // Karakterin Spider'�n �n�ne ���nlanaca�� offset

    private ThirdPersonController thirdPersonController; // ThirdPersonController referans�

    /// <summary>
    /// Awake assigns this to the first instance; a later instance destroys its own GameObject.
    /// </summary>
    public static Ch40Controller Instance { get; internal set; }

    public GameObject workerPrefab; // Worker Prefab'ini Inspector'da atay�n
    public Transform respawnPoint; // Karakterin do�acag� nokta
    public AudioClip deathSound; // Ölüm sesi


    public bool IsCharacterDead => playerDead;

    public GameObject respawnCanvas; // Inspector'dan atanacak
    public Button restartButton; // Inspector'dan atanacak

    /// <summary>
    /// While true, DieChar does nothing, so damage taken during the respawn coroutine cannot start
    /// a second death.
    /// </summary>
    public bool isRespawning = false; // E�er respawn ��lemi devam ediyorsa true olacak

    public AudioClip takenDamageSound; // Hasar sesi
    public Button mapButton; // Harita butonu
    public bool hasUsedMap = false; // Haritan�n kullan�l�p kullan�lmad���n� kontrol etmek i�in

    public GameObject hatObject; // �apka modeli
    public bool hasUsedHat = false; // �apka kullan�ld� m� kontrol�

    public bool UsedMushroom { get; internal set; }

    /// <summary>
    /// Set by EnableKickAbility, or by SetPlayerAbility with the name "Kick".
    /// </summary>
    public bool CanKick { get; private set; }

    /// <summary>
    /// Start runs after Awake, so Instance is already assigned when the slider limits are read from
    /// it.
    /// </summary>
    void Start()
    {
        thirdPersonController = GetComponent<ThirdPersonController>(); // ThirdPersonController bile�enini al
        inventoryManager = FindObjectOfType<InventoryManager>(); // Envanteri bul
        if (Ch40Controller.Instance != null && healthSlider != null)
        {
            healthSlider.maxValue = Ch40Controller.Instance.maxHealth;
            healthSlider.value = Ch40Controller.Instance.currentHealth;
        }
        InitializeHatAndMapStates();
    }

    /// <summary>
    /// Needs an Animator on this GameObject and assigned asaHolder and swordHolder, since these are
    /// used without null checks; the character starts with an empty hand and only the HandEmpty
    /// layer weighted.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this; 
        }
        else
        {
            Destroy(gameObject);
        }
        animator = GetComponent<Animator>(); 
        audioSource = GetComponent<AudioSource>(); // Ses AudioSource�n� al
        handEmpty1 = true; 
        holdingSword1 = false; 
        holdingAsa1 = false; 

    
        animator.SetBool("HandEmpty", true); 
        animator.SetLayerWeight(animator.GetLayerIndex("HandEmpty Layer"), 1); 
        animator.SetLayerWeight(animator.GetLayerIndex("Sword Layer"), 0); 
        animator.SetLayerWeight(animator.GetLayerIndex("Wizard Layer"), 0); 

       
        asaHolder.SetActive(false); 
        swordHolder.SetActive(false); 

        UpdateHealthUI();
    }
    

    /// <summary>
    /// While dead, no weapon-switch or attack input is read.
    /// </summary>
    void Update()
    {
        if (!playerDead)
        {
            HandleWeaponSwitching();
            HandleSwordAttack();
        }
    }

    /// <summary>
    /// Needs an active EventSystem; with the pointer over UI the attack is cancelled, so clicks on
    /// menus never start a swing.
    /// </summary>
    private void HandleSwordAttack()
    {
        // Check if the mouse is over a UI element
        if (EventSystem.current.IsPointerOverGameObject())
        {
            if (isPerformingSwordAttack)
            {
                isPerformingSwordAttack = false;
                animator.SetBool("isSwordAttack", false);
            }
            return;
        }
        else
        {
            // Holding the left button rewrites these animator values every frame and keeps the run
            // bools off while attacking.
            if (holdingSword1 && Input.GetMouseButton(0))
            {
                isPerformingSwordAttack = true;
                animator.SetBool("isRun", false);
                animator.SetBool("isSwordRun", false);
                // Level 0 gives 0 and level 1 gives 0.5, and the clamp below raises both to 1;
                // level 4 gives 2.
                float attackSpeed = CalculateSwordAttackSpeed();

                // Ensure the attack speed is not set to zero
                animator.SetFloat("isSwordAttackSpeed", Mathf.Clamp(attackSpeed, 1f, float.MaxValue)); 
                animator.SetBool("isSwordAttack", true);
                Debug.Log("Sword attack start ");
            }
            else
            {
                // Stop attacking when the mouse button is released
                if (isPerformingSwordAttack)
                {
                    isPerformingSwordAttack = false;
                    animator.SetBool("isSwordAttack", false); // animasyonu bitirir
                }
            }
        }
    }
    /// <summary>
    /// The swing sound plays once per call, so its timing follows whoever invokes this, not the
    /// held mouse button.
    /// </summary>
    public void OnSwordAttackAnimationEvent()
    {

        PlaySwordAttackSound(); 
    }
    private void PlaySwordAttackSound()
    {
        if (audioSource != null && swordAttackSound != null)
        {
            audioSource.PlayOneShot(swordAttackSound); 
        }
        else
        {
            Debug.LogWarning("AudioSource or swordAttackSound is not assigned in the inspector!");
        }
    }

    private float CalculateSwordAttackSpeed()
    {
        // Sword attack speed increases with level
        float baseSpeedIncrease = 0.5f; // Each level increases speed by 0.5x
        return currentLevel * baseSpeedIncrease;
    }


    /// <summary>
    /// The flags make repeated lethal hits, or hits during respawn, do nothing. Otherwise physics
    /// is frozen, the collider is turned off, queued triggers are cleared so they cannot override
    /// the death state, and the respawn canvas is shown.
    /// </summary>
    public void DieChar()
    {
        if (!playerDead && !isRespawning) 
        {
            playerDead = true;

            animator.SetLayerWeight(animator.GetLayerIndex("Sword Layer"), 0);
            animator.SetLayerWeight(animator.GetLayerIndex("Wizard Layer"), 0);
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = true; // Fiziksel hareketleri dondur
            }

            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = false; // �arp��may� engelle
            }

            animator.ResetTrigger("isWalk"); //stand to dizzy roundabout trigger'ı düzeltildi
            animator.ResetTrigger("isSwordAttack"); //stand to dizzy roundabout trigger'ı düzeltildi
            animator.ResetTrigger("isRun"); //stand to dizzy roundabout trigger'ı düzeltildi
            animator.ResetTrigger("FreeFall");
            animator.ResetTrigger("Jump");


            animator.SetBool("Die", true);
            animator.SetTrigger("Die 0");
            isPerformingSwordAttack = false;
            animator.SetBool("isSwordAttack", false); // the attack animation ends with death


            if (audioSource != null && deathSound != null)
            {
                audioSource.PlayOneShot(deathSound); // Ölüm sesini çal
            }
            Debug.Log("Ch40 Died!"); 

            if (respawnCanvas != null)
            {
                respawnCanvas.SetActive(true);

                if (restartButton != null)
                {
                    // Listeners are cleared first, so repeated deaths do not pile up several
                    // respawn handlers on one click.
                    restartButton.onClick.RemoveAllListeners();
                    restartButton.onClick.AddListener(() => StartCoroutine(RespawnCharacter()));
                }
            }
        }

    }

    /// <summary>
    /// Respawn grants 333 health on top of the current value and refreshes the health UI, which
    /// clamps it to maxHealth.
    /// </summary>
    public IEnumerator RespawnCharacter()
    {
        isRespawning = true; // Respawn ��lemi ba�lad�
        currentHealth += 333;
        UpdateHealthUI();

        // Canvas hiding, the move and re-enabling physics all happen one frame after the health
        // change.
        yield return null; // Bir frame beklet

        if (respawnCanvas != null)
        {
            respawnCanvas.SetActive(false);
        }

        if (respawnPoint != null)
        {
            transform.position = respawnPoint.position;
            transform.rotation = respawnPoint.rotation;
        }

        // Once this is false, Update resumes, and HandleWeaponSwitching restores the layer weights
        // that DieChar zeroed.
        playerDead = false;
        animator.SetBool("Die", false);

        // Fizik ve �arp��ma �zelliklerini etkinle�tir
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = false;
        }

        Collider col = GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = true;
        }

        Debug.Log("Ch40 Respawned!");

        isRespawning = false; // Respawn ��lemi tamamland�
    }
    public void SetPlayer(Transform player)
    {
        playerGoat = player;
    }
    /// <summary>
    /// A negative value lowers health, but never below 0, and it never calls DieChar.
    /// </summary>
    public void IncreaseHealth(float Healthvalue)
    {
        currentHealth += Healthvalue; // Sa�l�k de�erini art�r
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth); // Maksimum de�eri a�mas�n� �nler
        UpdateHealthUI(); // UI g�ncelle
    }

    /// <summary>
    /// LevelUp runs once per call, so one call gains at most one level: 350 exp against 100 needed
    /// leaves 250 exp with 150 now needed.
    /// </summary>
    public void GainExperience(int expAmount)
    {
        currentExp += expAmount; // Belirlenen exp kadar exp puan� ekle
        Debug.Log("Karakter " + expAmount + " deneyim puan� kazand�! Toplam deneyim puan�: " + currentExp);
        UpdateExpUI(); // EXP UI'ini g�ncelle
        LevelUp(); // Seviye kontrol�
    }

    // Deneyim UI'sini g�ncellemek i�in
    public void UpdateExpUI()
    {
        // The slider runs from 0 to the current requirement; carried-over exp can exceed maxValue.
        if (expSlider != null)
        {
            expSlider.minValue = 0;
            expSlider.maxValue = expToNextLevel; // Bir sonraki seviye i�in gerekli TOPLAM EXP DE�ER�
            expSlider.value = currentExp; // Mevcut EXP DE�ER�
        }

        if (levelText != null)
        {
            levelText.text = "Level :" + currentLevel;
        }
    }

    // Seviye atlama fonksiyonu
    private void LevelUp()
    {
        // The level cap is checked first, so exp keeps piling up at maxLevel with no effect.
        if (currentLevel >= maxLevel)
        {
            Debug.Log("Maksimum seviyeye ula��ld�!");
            return;
        }

        if (currentExp < 0 || currentExp < expToNextLevel)
        {
            Debug.Log("Yeterli deneyim puan� yok!");
            return;
        }

        // The surplus carries over; for example, 130 exp at 100 needed leaves 30.
        currentLevel++;
        currentExp -= expToNextLevel;
        expToNextLevel += expIncreasePerLevel;
        // With max 1000 and current 400, health becomes 1400; UpdatePlayerAttributes then raises
        // the max to 1500, and the clamp keeps 1400.
        currentHealth += maxHealth; 


        UpdatePlayerAttributes();

        Debug.Log("Seviye " + currentLevel + " oldu!");

        if (audioSource != null && levelUpSound != null)
        {
            audioSource.PlayOneShot(levelUpSound);
        }

        if (levelUpEffectPrefab != null)
        {
            // The effect is timed for 4 s and parented to the character, so it follows the
            // character until it is destroyed.
            GameObject levelUpEffect = Instantiate(levelUpEffectPrefab, transform.position, Quaternion.identity);
            Destroy(levelUpEffect, 4f);
            levelUpEffect.transform.parent = transform;
        }

        UpdateExpUI();

        // UpdateHealthUI set the slider value while maxValue was still the old limit, and a Unity
        // Slider clamps its value; setting maxValue first and then the value shows the raised
        // health.
        if (Ch40Controller.Instance != null && healthSlider != null)
        {
            healthSlider.maxValue = Ch40Controller.Instance.maxHealth;
            healthSlider.value = Ch40Controller.Instance.currentHealth;
        }
    }




    // Crouch yetene�ini etkinle�tirmek i�in
    public void EnableKickAbility()
    {
        CanKick = true; // Crouch yetene�ini aktif et
        Debug.Log("Crouch yeteneği etkinleştirildi! canCrouch = " + CanKick);
    }


    // Yetenekleri kontrol etmek i�in bir metot ekle
    public void SetPlayerAbility(string ability, bool state)
    {
        Debug.Log(ability + " ability set to: " + state);
        // Only "Kick" changes any state; the other listed names, and any unknown name, are just
        // logged.
        switch (ability)
        {
            case "Sword":
                break;
            case "Staff":
                break;
            case "Scroll":
                break;
            case "Chest":
                break;
            case "Olric":
                break;
            case "Kick":
                CanKick = state;
                Debug.Log("Kick yeteneği güncellendi: " + CanKick);
                break;
        }
    }

    /// <summary>
    /// Each layer weight is either 0 or 1; the sword and staff layers count only when the hand is
    /// not empty.
    /// </summary>
    private void UpdateLayerWeights()
    {
        float swordLayerWeight = (holdingSword1 && !handEmpty1) ? 1 : 0;
        float staffLayerWeight = (holdingAsa1 && !handEmpty1) ? 1 : 0;
        float handEmptyLayerWeight = (handEmpty1) ? 1 : 0;


        animator.SetLayerWeight(animator.GetLayerIndex("HandEmpty Layer"), handEmptyLayerWeight);
        animator.SetLayerWeight(animator.GetLayerIndex("Sword Layer"), swordLayerWeight);
        animator.SetLayerWeight(animator.GetLayerIndex("Wizard Layer"), staffLayerWeight);
    }



    /// <summary>
    /// Key 1 returns to an empty hand; the rest runs every frame, so flags set from elsewhere take
    /// effect on the next frame.
    /// </summary>
    private void HandleWeaponSwitching()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            holdingSword1 = false;
            holdingAsa1 = false;
            handEmpty1 = true;
        }

        animator.SetBool("HoldingSword", holdingSword1);
        animator.SetBool("HoldingAsa", holdingAsa1);
        animator.SetBool("HandEmpty", handEmpty1);

        swordHolder.SetActive(holdingSword1);
        asaHolder.SetActive(holdingAsa1);


        UpdateLayerWeights();
    }


    /// <summary>
    /// Each call adds 500 to the maximum; the int cast drops any fraction, so 1000.7 becomes 1500.
    /// </summary>
    public void UpdatePlayerAttributes()
    {
        int health = 500;
        int newHealth = (int)this.maxHealth + health;
        Debug.Log("Yeni health puani: " + newHealth);
        this.maxHealth = newHealth;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
        UpdateHealthUI();
    }


    /// <summary>
    /// Negative values are floored to 0.
    /// </summary>
    public void UpdateDefense(float newDefense)
    {

        defense = Mathf.Max(0, newDefense);

        Debug.Log("Defense value updated to: " + defense);
        UpdateDefenseEffect();
    }

    private void UpdateDefenseEffect()
    {
        // Needs a SpriteRenderer on this GameObject. Above 50 the color is green, from just over
        // 20 up to 50 it is yellow, and at 20 or below, including the default 7, it is red.
        if (defense > 50f)
        {
            GetComponent<SpriteRenderer>().color = Color.green;
        }
        else if (defense > 20)
        {
            GetComponent<SpriteRenderer>().color = Color.yellow;
        }
        else
        {

            GetComponent<SpriteRenderer>().color = Color.red;

        }
    }

    internal void TakeDamageCharacter(float damage)
    {
        // With defense 7, a hit of 100 deals 93 and a hit of 5 deals 0.
        float actualDamage = Mathf.Max(0, damage - this.defense);
        currentHealth -= actualDamage;

        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);



        if (animator != null)
        {
            animator.SetLayerWeight(animator.GetLayerIndex("TakeDamageLayer"), 1f);
            animator.SetTrigger("TakeDamage");

            StartCoroutine(ResetOutHit());
        }
        // healtBar update
        UpdateHealthUI();

        // 93 damage plays the hurt sound; a hit of 95 deals 88 and plays none.
        if (actualDamage > 90f && audioSource != null && takenDamageSound != null)
        {
            audioSource.PlayOneShot(takenDamageSound);
        }

        // The death check comes after the UI update, so the bar shows 0 before DieChar runs.
        if (currentHealth <= 0f)
        {
            DieChar();
        }
    }

    /// <summary>
    /// Half a second after the hit, this sets the outHit bool; nothing in this class sets it back
    /// to false.
    /// </summary>
    IEnumerator ResetOutHit()
    {
        yield return new WaitForSeconds(0.5f);
        if (animator != null)
        {
            animator.SetBool("outHit", true);
        }
    }

    /// <summary>
    /// Health is clamped here only when a slider is assigned; without one, currentHealth is left
    /// unclamped.
    /// </summary>
    public void UpdateHealthUI()
    {
        if (healthSlider != null)
        {
            healthSlider.value = currentHealth;

            currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
            // At 950 of 1500 health, the readout is "Health: 950 / 1500.0".
            if (healthText != null)
            {
                // The readout shows current first, then maximum.
                healthText.text = $"Health: {currentHealth:F0} / {maxHealth:F1}";
            }
        }
        else
        {
            Debug.LogWarning("healthSlider is not assigned in the inspector!");
        }
    }

    public void PlayPotUseEffect()
    {
        if (greenPotUseEffect != null)
        {
            GameObject effect = Instantiate(greenPotUseEffect, transform.position, Quaternion.identity);
            effect.transform.parent = transform;
            Destroy(effect, 2f); // Destroy the effect after 2 seconds
        }

        // Play Green Pot sound effect
        if (greenPotSound != null)
        {
            // PlayClipAtPoint uses a temporary source at the character's position, separate from
            // this object's AudioSource.
            AudioSource.PlayClipAtPoint(greenPotSound, transform.position);
        }
    }

    // Envanterden bir ����ye t�kland���nda
    public void OnItemClicked(Item clickedItem)
    {
        if (UseInventoryItem(clickedItem))
        {
            Debug.Log("Item successfully used!");
        }
        else
        {
            Debug.Log("Item not used.");
        }
    }

    /// <summary>
    /// Returns false for a null, unusable or unknown item. Names must match exactly, including
    /// case.
    /// </summary>
    public bool UseInventoryItem(Item item)
    {
        
        if (item == null)
        {
            Debug.LogError("Ge�ersiz ��e!");
            return false;
        }

        
        if (!item.isUsable)
        {
            Debug.Log($"{item.itemName} kullanılamaz bir eşya.");
            return false;
        }

        switch (item.itemName)
        {
            
            case "LifeStone":
            case "DarkStone":
            case "TimeStone":
            case "DataStone":
            case "PowerStone":
            case "SoulStone":
            case "Mushroom":

                // All six stones and Mushroom share this handler, so each one grants the same 200
                // exp.
                return UseMushroomItem(item);

            case "DavutRing":
                return UseDavutRing(item);

            case "Hat":
                return UseHat(item);

            case "Map":
                return UseMapItem(item);

            default:
                Debug.LogError("Unknow Object: " + item.itemName);
                return false; // Bilinmeyen bir ��eyse kullan�lamaz
        }
    }

    public bool UseMapItem(Item item)
    {
        if (item == null)
        {
            Debug.LogError("Geçersiz eşya!");
            return false;
        }
        // The flag stays set, so the map button stays visible from then on.
        hasUsedMap = true; // Haritan�n kullan�ld���n� i�aretle
        UpdateMapButtonState(); // Harita butonunu g�ncelle
        return true;
    }

    public void UpdateMapButtonState()
    {
        if (mapButton != null)
        {
            // Start calls this through InitializeHatAndMapStates, so the button stays hidden until
            // a map has been used, unless hasUsedMap was already true.
            mapButton.gameObject.SetActive(hasUsedMap); // Haritan�n kullan�ld���na g�re butonu g�ster veya gizle
            Debug.Log($"Harita butonu {(hasUsedMap ? "açık" : "kapalı")} durumda!");
        }
        else
        {
            Debug.LogWarning("Harita butonu bulunamadı!");
        }
    }

    /// <summary>
    /// This syncs the map button and the hat object with their saved flags at start.
    /// </summary>
    public void InitializeHatAndMapStates()
    {
        UpdateMapButtonState(); // Harita butonu durumunu g�ncelle
        HatEffect();
    }

    public bool UseHat(Item item)
    {
        if (item == null)
        {
            Debug.LogError("Geçersiz eşya!");
            return false;
        }
        hasUsedHat = true; // �apka kullan�ld� olarak i�aretle
        HatEffect(); // �apka efektini aktive et
        return true;
    }

    // �apka efekti
    public void HatEffect()
    {
        if (hatObject != null)
        {
            hatObject.SetActive(hasUsedHat); // Her zaman nesnenin durumunu g�ncelle
            Debug.Log("Şapka aktif edildi!");
        }
        else if (hatObject == null)
        {
            Debug.LogError("hatObject atanmadı! Lütfen Unity Inspector'dan bir nesne atayın.");
        }
    }

    public bool UseDavutRing(Item item)
    {
        if (item == null)
        {
            Debug.LogError("Ge�ersiz ��e!");
            return false;
        }

        // Each use starts another effect and another push coroutine, and these can overlap with
        // earlier ones.
        DavutEffect(); // Davut saklama y�z�k efektini aktive et
        return true;
    }


    /// <summary>
    /// The visual effect lasts exactly as long as the push loop, darknessEffectDuration seconds.
    /// </summary>
    public void DavutEffect()
    {
        // Karanl�k efektini ba�lat
        if (darknessEffectPrefab != null)
        {
            GameObject darknessEffect = Instantiate(darknessEffectPrefab, transform.position, Quaternion.identity);
            darknessEffect.transform.parent = transform; 
            Destroy(darknessEffect, darknessEffectDuration); // Efektin ya�am s�resi
        }

        // Spider'lar� ittirme i�lemini ba�lat
        StartCoroutine(SpiderPushCoroutine());
        usedDavutRing = true;
    }

    private IEnumerator SpiderPushCoroutine()
    {
        float timer = 0f; // Toplam s�re

        // Pushes happen every 0.5 s while timer is below the duration: 30 s gives 60 pushes, at
        // timer 0 through 29.5.
        while (timer < darknessEffectDuration)
        {
            // Yak�ndaki t�m spider'lar� bul
            Collider[] colliders = Physics.OverlapSphere(transform.position, pushRadius);
            foreach (Collider col in colliders)
            {
                if (col.CompareTag("Spider") && col.TryGetComponent(out Rigidbody spiderRb))
                {
                    // Only colliders tagged Spider that have a Rigidbody are pushed, straight away
                    // from the character; a spider at the exact same position gets a zero vector
                    // and no push.
                    Vector3 pushDirection = (col.transform.position - transform.position).normalized;
                    spiderRb.AddForce(pushDirection * pushForce, ForceMode.Impulse);
                    Debug.Log("spider pushed used.");
                }
            }

            // Yarım saniye bekle
            yield return new WaitForSeconds(0.5f);
            timer += 0.5f;
        }
    }

    //  YEM��L���K BURADA
    public bool UseMushroomItem(Item item) 
    {

        // Sets UsedMushroom and grants 200 exp, which can raise the level by one.
        if (item == null)
        {
            Debug.LogError("Ge�ersiz ��e!");
            return false;
        }
        
        Debug.Log("Mushroom used.");
        UsedMushroom = true;

        GainExperience(200); // 200 EXP  

        Debug.Log("200 EXP GAÝN.");
        return true;
    }
}
