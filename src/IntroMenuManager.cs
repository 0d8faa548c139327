using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroMenuManager : MonoBehaviour
{
    public GameObject playGameButton;
    public GameObject quitGameButton;

    public GameObject loadingGamePanel;               // Loading ekranı
    public Slider loadingGameSlider;                  // Loading progress
    public Image loadingGameImage;                    // Loading görseli

    public GameObject navBar;                         // Navigation bar

    public GameObject magicPanel;                     // Panel objeleri
    public GameObject itemPanel;
    public GameObject landsPanel;

    private void Start()
    {
        // Listeners are added in code, so both objects need a Button component.
        playGameButton.GetComponent<Button>().onClick.AddListener(StartPlayGame);
        quitGameButton.GetComponent<Button>().onClick.AddListener(BackSceen);
    }

    void StartPlayGame()
    {
        // Hides the nav bar, tab panels and buttons so nothing can be clicked while loading.
        loadingGamePanel.SetActive(true);
        navBar.SetActive(false);

        // Panelleri kapat
        if (magicPanel != null) magicPanel.SetActive(false);
        if (itemPanel != null) itemPanel.SetActive(false);
        if (landsPanel != null) landsPanel.SetActive(false);
        
        playGameButton.SetActive(false);
        quitGameButton.SetActive(false);
    
        StartCoroutine(LoadGameScene("GoatScene"));
    }

    void BackSceen()
    {
        SceneManager.LoadScene("A-SceenGoat/Scenes/OynaMenuCık");
    }
    
    IEnumerator LoadGameScene(string sceneName)
    {
        // AsyncOperation object to hold the scene loading process
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        
        // Keep updating until the scene has loaded
        while (!asyncLoad.isDone)
        {
            // Update the loading slider based on the progress of the scene loading
            loadingGameSlider.value = asyncLoad.progress;

            // Wait until the next frame
            yield return null;
        }

        // Hide the loading panel once the game scene is loaded
        loadingGamePanel.SetActive(false);
    }



}
