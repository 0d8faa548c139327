/*
 * Runs one pooled enemy on a NavMeshAgent. Each Update picks the nearest Player-tagged object
 * standing on the NavMesh, chases it inside detectionDistance while turning toward it and setting
 * walk or attack flags, and otherwise stops and every few seconds wanders near its start point.
 * AttackSpider damages that target's PlayerHealth. TakeDamage lowers health and shows a damage
 * number; at zero it plays death, then a second later deactivates the object, reports to its
 * SpiderSpawner and restores starting values for reuse.
 */
using UnityEngine;
using System.Collections;

public class SpiderScript : MonoBehaviour
{
    [Header("Combat Settings")]
    public float detectionDistance = 100f;
    public float attackDistance = 5f;
    public float spiderDamage = 20f;
    public float maxSpiderCan = 100f;
    public float minFollowDistance = 2f; // Oyuncuya en az ne kadar mesafeden takip edilecek
    public int expAmount = 10;

    [Header("Audio & VFX")]
    public AudioClip attackSound;

    public GameObject damageIndicatorPrefab;

    /// <summary>
    /// Must be set before the spider dies, since DieAndReturnToPool calls it.
    /// </summary>
    public SpiderSpawner spiderSpawner;

    private float currentSpiderCan;
    private float wanderCooldown = 5f;

    private Vector3 initialPosition;
    private Animator animator;
    private AudioSource audioSource;
    private UnityEngine.AI.NavMeshAgent agent;

    /// <summary>
    /// Parameter names are hashed once, so SetBool avoids a string lookup on every call.
    /// </summary>
    private int walkHash = Animator.StringToHash("isWalking");
    private int attackHash = Animator.StringToHash("isAttacking");
    private int deadHash = Animator.StringToHash("isDeadSpider");

    private Transform[] players;
    private Transform currentTarget;
    private bool isDeadSpider = false;

    private float wanderTimer = 0f;

    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Start runs only once per object, so for a pooled spider this is where it stood on first
        // activation, and wandering and respawn use that point.
        initialPosition = transform.position;
        currentSpiderCan = maxSpiderCan;

        // Players are gathered once here; ones tagged later are not seen, and destroyed ones
        // compare equal to null and are skipped in FindNearestPlayer.
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
        players = new Transform[playerObjects.Length];

        for (int i = 0; i < playerObjects.Length; i++)
        {
            players[i] = playerObjects[i].transform;
        }
    }

    void Update()
    {
        if (isDeadSpider) return;

        currentTarget = FindNearestPlayer();

        if (currentTarget != null)
        {
            float distanceToPlayer = Vector3.Distance(transform.position, currentTarget.position);
            if (distanceToPlayer <= detectionDistance)
            {
                FollowAndAttackPlayer(distanceToPlayer);
            }
            else
            {
                StopActions();
                WanderOrIdle();
            }
        }
        else
        {
            StopActions();
            WanderOrIdle();
        }
    }

    private Transform FindNearestPlayer()
    {
        Transform nearestPlayer = null;
        float closestDistance = Mathf.Infinity;

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == null) continue;

            // Oyuncu NavMesh üzerinde mi?
            UnityEngine.AI.NavMeshHit hit;
            // A player farther than 1 unit from any NavMesh surface is passed over as a target.
            if (!UnityEngine.AI.NavMesh.SamplePosition(players[i].position, out hit, 1f, UnityEngine.AI.NavMesh.AllAreas))
                continue; // Oyuncu NavMesh dışında

            float distance = Vector3.Distance(transform.position, players[i].position);
            // Strict less-than keeps the earlier player in the array when two are equally close.
            if (distance < closestDistance)
            {
                closestDistance = distance;
                nearestPlayer = players[i];
            }
        }

        return nearestPlayer;
    }

    private void FollowAndAttackPlayer(float distanceToPlayer)
    {
        // Within minFollowDistance, 2 by default, the agent halts but keeps turning; beyond it the
        // destination is refreshed every frame.
        if (distanceToPlayer > minFollowDistance)
        {
            if (agent.isStopped)
                agent.isStopped = false;

            agent.SetDestination(currentTarget.position);
        }
        else
        {
            agent.isStopped = true;
        }

        Vector3 direction = currentTarget.position - transform.position;
        direction.y = 0;

        if (direction.sqrMagnitude > 0.01f)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            // Turns at most 180 degrees per second around Y; the 0.01 squared-length check, 0.1
            // units, skips LookRotation when the target is nearly on top.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 180f * Time.deltaTime);
        }

        // Exactly one of walk and attack is true: at 7 units walk, at 5 or less attack; between 2
        // and 5 the agent still moves while attacking.
        animator.SetBool(walkHash, distanceToPlayer > attackDistance);
        animator.SetBool(attackHash, distanceToPlayer <= attackDistance);
    }

    private void StopActions()
    {
        if (!agent.isStopped)
            agent.isStopped = true;

        animator.SetBool(walkHash, false);
        animator.SetBool(attackHash, false);
    }

    private void WanderOrIdle()
    {
        wanderTimer += Time.deltaTime;
        // After five seconds of not chasing, a point up to 5 units from initialPosition is sampled
        // within 5 units on area mask 1 and, if found, becomes the destination; the timer resets
        // either way.
        if (wanderTimer >= wanderCooldown)
        {
            Vector3 randomDirection = Random.insideUnitSphere * 5f;
            randomDirection += initialPosition;

            UnityEngine.AI.NavMeshHit navHit;
            if (UnityEngine.AI.NavMesh.SamplePosition(randomDirection, out navHit, 5f, 1))
            {
                agent.isStopped = false;
                agent.SetDestination(navHit.position);
                animator.SetBool(walkHash, true);
            }
            wanderTimer = 0f;
        }
    }

    public void AttackSpider()
    {
        if (currentTarget != null)
        {
            // Uses the target picked in the latest Update; the sound still plays when there is no
            // target or no PlayerHealth.
            PlayerHealth playerHealth = currentTarget.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                playerHealth.TakeDamage(spiderDamage);
            }
        }

        

        if (attackSound != null)
            audioSource.PlayOneShot(attackSound);
    }

    void CreateDamageIndicator(Vector3 position, float damage)
    {
        // Hasar Indicator objesini oluştur
        GameObject damageIndicator = Instantiate(damageIndicatorPrefab, position, Quaternion.identity);
        DamageIndicator indicatorScript = damageIndicator.GetComponent<DamageIndicator>();

        if (indicatorScript != null)
        {
            indicatorScript.SetDamageText(damage); // Sadece hasar miktarını yazdır
        }
        Destroy(damageIndicator, indicatorScript != null ? indicatorScript.lifetime : 0f); // Indicator'ın yok olma süresi
    }

    public void TakeDamage(float damage)
    {
        // Hits after death are ignored, so no extra indicator or second death coroutine is
        // started.
        if (isDeadSpider) return;

        currentSpiderCan -= damage;
        CreateDamageIndicator(transform.position, damage);

        if (currentSpiderCan <= 0)
        {
            // Setting the flag first stops Update and further hits during the one-second death
            // delay.
            isDeadSpider = true;
            animator.SetBool(deadHash, true);
            agent.isStopped = true;
            StartCoroutine(DieAndReturnToPool());
        }
    }

    private IEnumerator DieAndReturnToPool()
    {
        yield return new WaitForSeconds(1f);
        // The object is made inactive before the spawner is told, so it already counts as free for
        // SpiderPool.GetSpider.
        gameObject.SetActive(false);
        spiderSpawner.SpiderDied(gameObject);
        // Resetting runs after the spawner call, restoring full health, cleared flags and the
        // start position.
        ResetSpiderValues();
    }

    private void ResetSpiderValues()
    {
        currentSpiderCan = maxSpiderCan;
        isDeadSpider = false;
        animator.SetBool(walkHash, false);
        animator.SetBool(attackHash, false);
        animator.SetBool(deadHash, false);
        transform.position = initialPosition;
        // Warp places the agent at initialPosition directly rather than pathing there, keeping the
        // agent and transform positions in step.
        agent.Warp(initialPosition);
        agent.isStopped = false;
    }
}
