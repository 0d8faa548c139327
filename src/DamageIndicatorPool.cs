using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Indicators are kept inactive in a queue and made active when handed out.
/// </summary>
public class DamageIndicatorPool : MonoBehaviour
{
    public GameObject damageIndicatorPrefab;

    Queue<GameObject> poolIndicator = new Queue<GameObject>();

    void Start()
    {
        // Fills the first DamageIndicatorPool found in the scene with 20 indicators.
        FindObjectOfType<DamageIndicatorPool>().Initialize(20);
    }
    public void Initialize(int poolSize)
    {
        for (int i = 0; i < poolSize; i++)            // Bu döngü, başlangıçta poolSize kadar nesne üretir
        {
            GameObject obj = Instantiate(damageIndicatorPrefab);
            obj.SetActive(false);     // Nesneler sahnede görünmez şekilde(Inactive) yerleştirilir.
            poolIndicator.Enqueue(obj);     // Hazır nesneler, kuyruğa eklenir
        }
    }

    public GameObject GetIndicator()
    {
        if (poolIndicator.Count > 0)
        {
            GameObject obj = poolIndicator.Dequeue();
            obj.SetActive(true);
            return obj;
        }

        // If the queue is empty, a new active instance is returned. Returning it later adds one
        // more object to the pool.
        return Instantiate(damageIndicatorPrefab);      // Eğer kuyrukta nesne kalmamışsa, yeni bir nesne üretilir.
    }
    /// <summary>
    /// The object must not be null. There is no duplicate check, so returning the same object twice
    /// queues it twice.
    /// </summary>
    public void ReturnToPool(GameObject indicator)
    {
        indicator.SetActive(false);         // Geri alınan nesne sahnede gizlenir.
        poolIndicator.Enqueue(indicator);        // Nesne tekrar kuyruğa eklenir
    }

}
