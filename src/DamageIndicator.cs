using UnityEngine;
using TMPro;

/// <summary>
/// Floating damage number. Its creator destroys it after lifetime seconds.
/// </summary>
public class DamageIndicator : MonoBehaviour
{
    public float lifetime = 1f; // Ekranda kalma süresi

    public void SetDamageText(float damage)
    {
        GetComponent<TextMeshProUGUI>().text = damage.ToString();
    }
}
