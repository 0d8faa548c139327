using UnityEngine;
using TMPro;

/// <summary>
/// Scrolling the wheel changes Time.timeScale in 0.1 steps. The text shows the value rounded to two
/// decimals.
/// </summary>
public class AdjustTimeScale : MonoBehaviour
{
    private TextMeshProUGUI textMesh;

    void Start()
    {
        
        textMesh = GetComponent<TextMeshProUGUI>();
        
    }

    void Update()
    {

        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {                       // fareyi yukardan asagi dogru cevirirsek
            if (Time.timeScale < 1)  // eger zaman gidisini 1 yani normalden yavas yapiyorsa yavas calissin
                Time.timeScale += 0.1f; // sonrasinda da zaman gidisini artir(hizlandir)
            // Scales the physics step with time. At timeScale 0.5 it becomes 0.01, so physics
            // still runs 50 steps per real second.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2); // Formatlı metin
            }

        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {            // eger fareyi asagidan yukari dogru cevirirsek
            // Subtracts only while the scale is at least 0.2, so the lowest value reached is about
            // 0.1.
            if (!(Time.timeScale < 0.2f))  // eger zaman gidisinin 0.2 olmamasi(0.2 den kucuk olmamasi) yani zamanin 0.2 yani 0 olmadigi surece
                Time.timeScale -= 0.1f; // sonrasinda da zaman gidisini azalt(yavaslat)
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2);
            }
        }

    }

    /// <summary>
    /// Sets normal speed and the 0.02 physics step back on quit.
    /// </summary>
    void OnApplicationQuit()
    {
        Time.timeScale = 1f;            // restart sahne etmeyince oyundan cıkarken zaman gidisi 0.2 uzerinde durdu bunu sistemden cikarken duzeltmek icin bunu yaptik
        Time.fixedDeltaTime = 0.02f;
    }



}
