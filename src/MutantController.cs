/*
 * Drives an enemy that chases, attacks and reacts to damage through Animator parameters and its
 * distance to playerTransform. Each frame Update stops if there is no target or it is dead,
 * switches to cheering once the Ch40Controller singleton reports death, and otherwise picks idle,
 * sprint, walk or halt by distance, turns toward the player and sets attack flags. The public
 * attack event methods deal damage only if the player is still within range when called. Sword
 * hits lower health, spawn a damage number and weight up a hit layer; Die acts once, disables
 * physics and destroys the object eight seconds later.
 */
using UnityEngine;
using System.Collections;  // Coroutine için gerekli

public class MutantController : MonoBehaviour
{
    public int maxHealthMutant = 200;
    public float currentHealthMutant = 200;

    public float detectionRadius = 11f;
    public float followRange = 10f;
    /// <summary>
    /// Taken from the singleton once in Start; when null, Update simply skips the cheering check.
    /// </summary>
    private Ch40Controller ch40Controller;

    public float attackRange = 2f;

    public float walkSpeed = 4f, sprintSpeed = 6f;
    public float defaultSpeed = 5f;
    public Transform playerTransform;
    private Animator mutantAnimator;

    public int damageAmount = 50;

    public int hookPunchDamage = 100;
    public float hookPunchRange = 3f;

    bool hasDied = false;

    public GameObject damageIndicatorPrefab;

    void Start()
    {
        // Health starts from maxHealthMutant, replacing whatever currentHealthMutant held in the
        // Inspector.
        currentHealthMutant = maxHealthMutant;
        mutantAnimator = GetComponent<Animator>();
        ch40Controller = Ch40Controller.Instance;
    }

    void Update()
    {
        // Nothing runs, not even the death check, until playerTransform is assigned; this class
        // never looks it up itself.
        if (playerTransform == null || hasDied)
        {
            return;
        }

        // Oyuncu ölmüşse Mutant alkışlasın
        if (ch40Controller != null && ch40Controller.IsCharacterDead)
        {
            // Cheering returns before movement, so once the player is dead the mutant stops
            // moving, turning and attacking where it stands.
            TriggerCheeringAnimation();
            return; // Diğer logic'i engelle
        }

        CheckPlayerDistance();

        // Die does its work only the first time; after that hasDied stops Update at its top.
        if (currentHealthMutant <= 0)
        {
            Die();
        }

        HandleAttackAnimations();
    }

    void TriggerCheeringAnimation()
    {
        // Mevcut saldırı ya da hareket animasyonlarını resetle
        ResetAttackAnimations();

        // isCheering bool parametresi varsa onu true yap
        mutantAnimator.SetBool("isCheering", true);


    }

    void CheckPlayerDistance()
    {
        float distance = Vector3.Distance(transform.position, playerTransform.position);

        // Distance bands with the defaults: beyond 11 idle, over 10 up to 11 sprint at 6, over 3
        // up to 10 walk at 4, 3 or less stand. E.g. at 7 units it walks.
        if (distance > detectionRadius)
        {
            SetAnimationStates(false, false);
            // Returning here skips RotateTowardsPlayer, so the mutant only turns toward the player
            // inside detectionRadius.
            return;
        }
        else if (distance <= detectionRadius && distance > followRange)
        {
            SetAnimationStates(false, true);
            MoveTowardsPlayer(sprintSpeed);
        }
        else if (distance <= followRange && distance > hookPunchRange)
        {
            SetAnimationStates(true, false);
            MoveTowardsPlayer(walkSpeed);
        }
        else if (distance <= hookPunchRange)
        {
            SetAnimationStates(false, false);
            StopMovement();
        }

        RotateTowardsPlayer();
    }

    void StopMovement()
    {
        transform.Translate(Vector3.zero); // Hareketi durdur
        Debug.Log("STOP MOVEMENTY MUTTANTNT");
    }

    void MoveTowardsPlayer(float speed)
    {
        // MoveTowards does not overshoot: at sprintSpeed 6 and 0.02 s per frame the mutant moves
        // at most 0.12 units, in a straight line toward the player's position including its
        // height.
        Vector3 newPosition = Vector3.MoveTowards(transform.position, playerTransform.position, speed * Time.deltaTime);
        transform.position = newPosition;
    }

    void RotateTowardsPlayer()
    {
        Vector3 directionToPlayer = (playerTransform.position - transform.position).normalized;
        // Zeroing Y makes the mutant only yaw; Slerp with Time.deltaTime times 5 closes about 5
        // percent of the remaining angle per frame at 100 frames per second.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(directionToPlayer.x, 0, directionToPlayer.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
    }

    void SetAnimationStates(bool isWalking, bool isSprintRun)
    {
        mutantAnimator.SetBool("isWalking", isWalking);
        mutantAnimator.SetBool("isSprintRun", isSprintRun);
    }

    void HandleAttackAnimations()
    {
        float distance = Vector3.Distance(transform.position, playerTransform.position);

        // With the defaults, over 2 up to 3 sets isAttack, 2 or less sets isAttack1 and
        // isAttackCombo1, and anything farther clears every attack flag.
        if (currentHealthMutant > 0)
        {
            // Yumruk saldırısı: 2m'den 3m'ye kadar.
            if (distance <= hookPunchRange && distance > attackRange)
            {
                StopMovement();
                mutantAnimator.SetBool("isAttack", true);  // Yumruk animasyonunu tetikler
                mutantAnimator.SetBool("isAttackCombo1", false);  // Yakın dövüşü 1 animasyonunu devre dışı bırak
            }
            // Yakın dövüşte: 0m'den 2m'ye kadar.
            else if (distance <= attackRange)
            {
                StopMovement();
                mutantAnimator.SetBool("isAttack1", true);  // Yakın dövüşünde animasyonu tetikler
                mutantAnimator.SetBool("isAttackCombo1", true);  // isAttackCombo1 animasyonu tetikler.
                mutantAnimator.SetBool("isAttack", false);  // Yumruk animasyonunu devre dışı bırak
            }
            else
            {
                // This reset also clears isTakingDamage, so a hit flag raised while the player is
                // beyond hookPunchRange is dropped on the next frame.
                ResetAttackAnimations();
            }
        }
    }

    void ResetAttackAnimations()
    {
        // Tüm saldırı animasyonlarını sıfırla
        mutantAnimator.SetBool("isAttack", false);
        mutantAnimator.SetBool("isAttack1", false);
        mutantAnimator.SetBool("isAttackCombo1", false);
        mutantAnimator.SetBool("isTakingDamage", false);
    }

    // Saldırıyı kontrol etmek için genel metot
    bool ShouldAttackPlayer(float distanceThreshold = -1)
    {
        float distance = Vector3.Distance(transform.position, playerTransform.position);
        // A threshold of zero or below, including the default -1, falls back to attackRange:
        // ShouldAttackPlayer(3) tests distance <= 3, ShouldAttackPlayer() tests distance <= 2.
        float threshold = distanceThreshold > 0 ? distanceThreshold : attackRange; // Belirtilmediyse attackRange kullanılır
        return distance <= threshold;
    }

    /// <summary>
    /// Deals hookPunchDamage only if the player is still within hookPunchRange; playerTransform
    /// must carry a Ch40Controller for the damage call.
    /// </summary>
    public void MutantAttackHookPunchEvent()
    {
        if (ShouldAttackPlayer(hookPunchRange))
        {
            Ch40Controller target = playerTransform.GetComponent<Ch40Controller>();
            target.TakeDamageCharacter(hookPunchDamage);
        }
    }

    public void MutantAttackEvent()
    {
        if (ShouldAttackPlayer())
        {
            Ch40Controller target = playerTransform.GetComponent<Ch40Controller>();
            target.TakeDamageCharacter(damageAmount);
        }
    }
    public void TakeSwordDamage(int swordDamage)
    {
        // Hits after death are ignored entirely, with no indicator and no animation.
        if (hasDied) return;

        currentHealthMutant -= swordDamage;

        CreateDamageIndicator(transform.position, swordDamage);

        // GetLayerIndex returns -1 when no layer has this name, which takes the error branch and
        // skips the trigger.
        int layerIndex = mutantAnimator.GetLayerIndex("MutantTakeDamageLayer");

        Debug.Log("Mutant Sword Damage Taken: " + swordDamage);
        Debug.Log("Layer Index: " + layerIndex);

        if (layerIndex >= 0)
        {
            // Full weight lets the hit layer play over the base layer; ResetTakingDamage brings it
            // back to 0 after one second.
            mutantAnimator.SetLayerWeight(layerIndex, 1f);
            mutantAnimator.SetTrigger("TakeDamage");
            Debug.Log("TakeDamage Trigger Tetiklendi");
            // Animasyon sonrası katmanı resetlemek için Coroutine kullan
            StartCoroutine(ResetTakingDamage());
        }
        else
        {
            Debug.LogError("MutantTakeDamageLayer bulunamadı.");
        }

        // Death is handled here at once rather than waiting for Update; otherwise isTakingDamage
        // is raised and cleared one second later.
        if (currentHealthMutant <= 0)
        {
            Die();
        }
        else
        {
            mutantAnimator.SetBool("isTakingDamage", true);
            StartCoroutine(ResetTakingDamage());
        }
    }

    IEnumerator ResetTakingDamage()
    {
        yield return new WaitForSeconds(1f); // Animasyon süresi kadar bekle
        // The index is looked up again because the coroutine resumes a second later, after the
        // earlier local is gone.
        int layerIndex = mutantAnimator.GetLayerIndex("MutantTakeDamageLayer");
        mutantAnimator.SetLayerWeight(layerIndex, 0f);
        mutantAnimator.SetBool("isTakingDamage", false);
    }

    void Die()
    {
        if (!hasDied)
        {
            // The hasDied guard makes the trigger, physics shutdown and delayed Destroy happen
            // once, however many times Die is called.
            mutantAnimator.SetTrigger("die");
            hasDied = true; // Ölme işlemi bir kez yapılır
            StopMovement();
            ResetAttackAnimations();
            
            DisablePhysics();
            // The object remains for eight seconds after death before Destroy removes it.
            Destroy(gameObject,8);
        }
        Debug.Log("Helal olsun Mutant Laygo'yu Geberttin");
    }

    void DisablePhysics()
    {
        // Mutant'ın Rigidbody ve Collider'ını devre dışı bırak
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            // A kinematic body with detectCollisions off takes no forces or contacts, and every
            // Collider on this object is then switched off as well.
            rb.isKinematic = true;  // Fizik motorunu devre dışı bırak
            rb.detectCollisions = false;  // Çarpışmaları devre dışı bırak
        }

        Collider[] colliders = GetComponents<Collider>();
        foreach (Collider col in colliders)
        {
            col.enabled = false;  // Collider'ı devre dışı bırak
        }
    }

    void CreateDamageIndicator(Vector3 position, float damage)
    {
        // The indicator spawns at the mutant's pivot with no rotation, and damageIndicatorPrefab
        // must be assigned for Instantiate to succeed.
        GameObject damageIndicator = Instantiate(damageIndicatorPrefab, position, Quaternion.identity);
        DamageIndicator indicatorScript = damageIndicator.GetComponent<DamageIndicator>();

        if (indicatorScript != null)
        {
            indicatorScript.SetDamageText(damage); // Sadece hasar miktarını yazdır
        }
        // The indicator's own lifetime field decides when it is destroyed, so that value is read
        // from its DamageIndicator component; one without it goes at once.
        Destroy(damageIndicator, indicatorScript != null ? indicatorScript.lifetime : 0f); // Indicator'ın yok olma süresi
    }
}
