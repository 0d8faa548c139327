using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive spider instances to reuse. Any spider that is not active in the hierarchy counts
/// as free.
/// </summary>
public class SpiderPool : MonoBehaviour
{
    public GameObject spiderPrefab; // Örümcek prefab'i
    public int poolSize = 20; // Pool'un başlangıç boyutu
    private List<GameObject> spiderPool;

    void Start()
    {
        spiderPool = new List<GameObject>();

        // Başlangıçta pool'a örümcek ekle
        for (int i = 0; i < poolSize; i++)
        {
            // The whole pool is created up front, so poolSize spiders are built in Start rather
            // than during play.
            GameObject spider = Instantiate(spiderPrefab);
            spider.SetActive(false);
            spiderPool.Add(spider);
        }
    }

    // Pool'dan bir örümcek al
    public GameObject GetSpider(Vector3 spawnPosition)
    {
        foreach (GameObject spider in spiderPool)
        {
            if (!spider.activeInHierarchy)
            {
                spider.transform.position = spawnPosition;
                spider.SetActive(true); // Spawn
                return spider;
            }
        }

        // Pool'da aktif olmayan örümcek kalmadıysa, yeni bir tane oluştur
        return CreateNewSpider(spawnPosition);
    }

    private GameObject CreateNewSpider(Vector3 spawnPosition)
    {
        // A newly created spider is active and already in the pool list, so it counts as taken
        // until it is deactivated.
        GameObject newSpider = Instantiate(spiderPrefab, spawnPosition, Quaternion.identity);
        spiderPool.Add(newSpider);
        return newSpider;
    }

    // Örümceği pool'a geri koy
    public void ReturnSpiderToPool(GameObject spider)
    {
        // Deactivating is all it takes to free a spider, because GetSpider picks any inactive one.
        spider.SetActive(false);
    }
}
