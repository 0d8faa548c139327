using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// One tutorial step. If key is None, the step is completed by a horizontal mouse swipe instead of
/// a key press.
/// </summary>
[System.Serializable]
public class TutorialStep
{
    public string inputName;
    public KeyCode key;
    public Image icon;
    public string description;

    [TextArea(2,3)]
    public string tutorialquestRewardElement;
}
/// <summary>
/// Steps run in list order. Each icon blinks until its key or swipe is done, then turns green.
/// After the last step the quest text panel opens.
/// </summary>
public class StepByStepTutorial : MonoBehaviour
{
    public List<TutorialStep> tutorialSteps; // Tüm adımları içeren liste
    public GameObject tutorialPanel;         // Tutorial panelini aç/kapat
    public GameObject rewardPanel;            // quest odul panelini aç/kapat
    public TextMeshProUGUI rewardResultText;  // quest odul text
    public TextMeshProUGUI descriptionText;   // Açıklama metni
    public GameObject secondQuestPanel;       // Yeni quest paneli
    public TextMeshProUGUI secondQuestText;   // Yeni quest açıklama metni
    [TextArea(2, 5)]
    private int currentQuestIndex = 0;          // Şu anki quest sırası
    public string[] questElementsText;            // Yeni quest için tüm küpler

    private int currentStep = 0;              // Aktif adım indeksi
    private bool isBlinking = false;          // Yanıp sönme efekti
    public Color normalColor = Color.white;   // Normal renk
    public Color highlightColor = Color.red;  // Yanıp sönme rengi
    public float blinkSpeed = 0.5f;           // Yanıp sönme hızı

    // point karma icin degiskenler
    private Vector2 lastMousePosition;

    // quest adıım icin degiskenler
    public float questRewardDisplayTime = 4f;   
    public float questDisplayDelay = 4f;  
    private Coroutine questCoroutine;                // Coroutine referansı
    private Coroutine blinkCoroutine;                // blink loop of the current step
    void Start()
    {
        lastMousePosition = Input.mousePosition;
        blinkCoroutine = StartCoroutine(ShowCurrentStep()); // İlk adımı göster
    }
        
    void Update()
    {
        // Once every step is done, currentStep stays at Count and no further input is checked.
        if (currentStep >= tutorialSteps.Count) return;

        // Eğer key tanımlıysa key kontrol et imis klasik fps tuslari icin
        if (tutorialSteps[currentStep].key != KeyCode.None)
        {
            if (Input.GetKeyDown(tutorialSteps[currentStep].key))
            {
                CompleteStep();
            }
        }
        // Eğer key `None` ise mouse hareket kontrolü yapacak
        else
        {
            if (MouseMoved())
            {
                CompleteStep();
            }
        }
    }

    /// <summary>
    /// Passes only after at least 100 pixels of travel within 30 degrees of horizontal, counted
    /// from where the step started. The baseline moves only then and on success, so 60 then 50
    /// pixels to the right add up to 110 and pass. A 150 pixel vertical move fails and leaves the
    /// baseline where it was.
    /// </summary>
    bool MouseMoved()
    {
        Vector2 currentMousePosition = Input.mousePosition;
        Vector2 mouseMovement = currentMousePosition - lastMousePosition; // fark vektörü

        float movementThreshold = 100f; // Minimum hareket miktarı
        float angleThreshold = 30f;    // Yatay düzlem için kabul edilen sapma açısı

        // Magnitude'a göre minimum hareket kontrolü
        if (mouseMovement.magnitude < movementThreshold)
            return false;

        // Fare hareketinin Vector2.right ve Vector2.left ile açısını hesaplama
        float angleToRight = Vector2.Angle(mouseMovement, Vector2.right); // vector2.right = Sağ
        float angleToLeft = Vector2.Angle(mouseMovement, Vector2.left);   // vector2.left = Sol

        // Eğer fare hareketi sağa veya sola yeterince yakınsa
        if (angleToRight < angleThreshold || angleToLeft < angleThreshold)
        {
            lastMousePosition = currentMousePosition; // Pozisyonu güncelle
            return true; // Hareket geçerli
        }

        return false; // Hareket yetersiz
    }
    /// <summary>
    /// Needs currentStep &lt; Count and an assigned icon. Each colour holds for blinkSpeed seconds,
    /// so 0.5 gives one red/white cycle per second. The loop only ends when CompleteStep stops it.
    /// </summary>
    IEnumerator ShowCurrentStep()
    {

        isBlinking = true;
        lastMousePosition = Input.mousePosition; // A swipe counts from where the step starts
        Image icon = tutorialSteps[currentStep].icon; // Aktif adımın ikonu
        // Açıklama metnini ayarla
        if (descriptionText != null)
        {
            descriptionText.text = tutorialSteps[currentStep].description;
        }

        // Parlama efektini başlat
        while (isBlinking)
        {
            icon.color = highlightColor;
            yield return new WaitForSeconds(blinkSpeed);
            icon.color = normalColor;
            yield return new WaitForSeconds(blinkSpeed);
        }
    }

    void TutorialCompleted()
    {
        Debug.Log("Tutorial tamamlandı!");
        // Tutorial panelini kapat
        if (tutorialPanel != null)
        {
            tutorialPanel.SetActive(false);
        }

        // quest panelini şimdi açılıyor
        if (descriptionText != null)
        {
            descriptionText.text = "Aferin! Şimdi sana bu kitabı veriyorum...";
        }

        // İkinci quest panelini aç
        if (secondQuestPanel != null)
        {
            if (questElementsText.Length > 0)
            {
                secondQuestPanel.SetActive(true); // Paneli görünür yap
                currentQuestIndex = 0;            // İlk quest'i göstermek için indeks 0'a ayarlanıyur
                questCoroutine = StartCoroutine(ShowQuestsSequentially()); // Tüm küpleri sırayla aç
            }
        }
    }

    void CompleteStep()
    {
        // Ends the blink loop of the finished step; a reward pop-up timer still running goes on.
        StopCoroutine(blinkCoroutine);

        // İlgili tuşa basıldı
        tutorialSteps[currentStep].icon.color = Color.green; // Aktif adımın ikonunu yeşil yap
        isBlinking = false;

        // Eğer quest varsa ilgili metni göster
        if (!string.IsNullOrEmpty(tutorialSteps[currentStep].tutorialquestRewardElement))
        {
            // Started before currentStep++, so it shows the reward text of the step just finished.
            StartCoroutine(ShowQuestResult(tutorialSteps[currentStep].tutorialquestRewardElement));
        }

        currentStep++;
        if (currentStep < tutorialSteps.Count)
        {
            blinkCoroutine = StartCoroutine(ShowCurrentStep()); // Sonraki adımı göster
        }
        else
        {
            TutorialCompleted(); // Tüm adımlar tamamlandı
        }
    }
    /// <summary>
    /// Hides the panel again after questRewardDisplayTime. Does nothing if either reference is
    /// unassigned.
    /// </summary>
    IEnumerator ShowQuestResult(string resultText)
    {
        if (rewardPanel != null && rewardResultText != null)
        {
            rewardResultText.text = resultText; // Quest'e göre metni güncelle
            rewardPanel.SetActive(true);        // Paneli aç

            yield return new WaitForSeconds(questRewardDisplayTime); // N saniye bekle

            rewardPanel.SetActive(false); // Paneli kapat
        }
    }

    /// <summary>
    /// Shows each text for questDisplayDelay seconds. When it finishes, currentQuestIndex equals
    /// Length while the last text is still shown.
    /// </summary>
    IEnumerator ShowQuestsSequentially()
    {
        while (currentQuestIndex < questElementsText.Length)
        {
            secondQuestText.text = questElementsText[currentQuestIndex];
            yield return new WaitForSeconds(questDisplayDelay);
            currentQuestIndex++;
        }
    }
    public void CancelQuestPanelOnClick()
    {
        secondQuestPanel.SetActive(false);
    }


    /// <summary>
    /// The first manual press stops the automatic advance. The Length - 1 bound keeps the index
    /// valid, and once the advance has finished (index == Length) this does nothing.
    /// </summary>
    public void NextButtonOnClick()
    {
        if (currentQuestIndex < questElementsText.Length - 1)
        {
            currentQuestIndex++;
            if (questCoroutine != null)
            {
                StopCoroutine(questCoroutine);
                questCoroutine = null;
            }
            secondQuestText.text = questElementsText[currentQuestIndex];
        }
    }

    /// <summary>
    /// After the automatic advance has finished, the first press brings the index back to Length -
    /// 1 and shows the last text again.
    /// </summary>
    public void PreviousButtonOnClick()
    {
        if (currentQuestIndex > 0)
        {
            currentQuestIndex--;
            if (questCoroutine != null)
            {
                StopCoroutine(questCoroutine);
                questCoroutine = null;
            }
            secondQuestText.text = questElementsText[currentQuestIndex];
        }
    }

}
