using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a group of pooled spiders around itself while the player is within
/// playerDetectionDistance, and spawns a new group once the whole current group has died.
/// </summary>
public class SpiderSpawner : MonoBehaviour
{
    public GameObject spiderPrefab; // Örümcek prefab'ı
    public float spawnRadius = 10f; // Spawn edilecek alan çapı
    public float playerDetectionDistance = 300f; // Oyuncu ne kadar yakınsa örümcek spawn edilecek
    public int groupSize = 3; // Her grupta kaç örümcek spawn edeceği

    private Transform player;
    private List<GameObject> spiders = new List<GameObject>(); // Spawn edilen örümcekleri saklayan liste
    public SpiderPool spiderPool;
    private int currentGroupAliveCount = 0;
    void Start()
    {
        // Oyuncunun referansını alıyoruz
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj != null)
        {
            player = playerObj.transform;
        }
        else
        {
            Debug.LogError("Player objesi tag ile bulunamadı. Lütfen 'Player' tag'ine sahip bir GameObject ekleyin.");
        }

        if (spiderPool == null)
        {
            Debug.LogError("SpiderPool atanmadı! Lütfen inspector üzerinden SpiderSpawner’a bir SpiderPool referansı verin.");
            return;
        }


    }


    void Update()
    {
        SpawnSpidersIfPlayerNearby();
    }

    // Oyuncu belirli bir mesafeye yaklaşınca örümcekleri spawn et
    void SpawnSpidersIfPlayerNearby()
    {
        if (player == null) return;

        float distanceToPlayer = Vector3.Distance(transform.position, player.position);

        // Oyuncu belirli mesafeye yaklaşırsa ve daha önce spawn edilmemişse
        if (distanceToPlayer < playerDetectionDistance && spiders.Count == 0 && currentGroupAliveCount == 0)
        {
            SpawnInitialSpiders();
        }
    }

    // Başlangıçta spawn edilecek örümcekleri ekliyoruz
    void SpawnInitialSpiders()
    {
        // Önce mevcut canlı örümcekleri havuza geri yolluyoruz
        foreach (GameObject spider in spiders)
        {
            spiderPool.ReturnSpiderToPool(spider);
        }

        spiders.Clear(); // Eski grubu temizle
        // The alive count is set to groupSize before spawning, so SpiderDied can count down to
        // zero.
        currentGroupAliveCount = groupSize;

        // Yeni grubu spawn et
        for (int i = 0; i < groupSize; i++)
        {
            Vector3 spawnPosition = GetRandomSpawnPosition();
            GameObject spider = spiderPool.GetSpider(spawnPosition);
            spider.GetComponent<SpiderScript>().spiderSpawner = this;
            spiders.Add(spider);
        }
    }

    // Örümceklerin spawnlandığı rastgele bir pozisyon alıyoruz
    Vector3 GetRandomSpawnPosition()
    {
        Vector3 randomPosition = Random.insideUnitSphere * spawnRadius; // Rastgele bir pozisyon
        // Y is zeroed before the offset is added, so spiders appear at the spawner's height.
        // Positions are not snapped to the NavMesh.
        randomPosition.y = 0f; // Örümcek yerden spawn edilsin (Y eksenini sabitle)
        randomPosition += transform.position; // Spawner'ın pozisyonuna göre ayarlama

        return randomPosition;
    }

    public void SpiderDied(GameObject spider)
    {
        // A spider that is not in the current group changes nothing. This stops deaths that are
        // reported twice from lowering the count twice.
        if (spiders.Contains(spider))
        {
            spiders.Remove(spider);
            spiderPool.ReturnSpiderToPool(spider);
            currentGroupAliveCount--;
        }

        // The next group comes right away if the player is still in range. Otherwise Update spawns
        // it later, when the list is empty and the player returns.
        if (currentGroupAliveCount <= 0 && player != null &&
            Vector3.Distance(transform.position, player.position) < playerDetectionDistance)
        {
            SpawnInitialSpiders();
        }
    }
}
